// The example host: loads the scene asked on the command line, runs frames in real time and reads typed
// commands from stdin (the player's touches and keys). It ends when the input ends or the game quits.
//   click NAME [N] | type NAME TEXT | slide NAME VALUE | escape | pick FILE | wait SECONDS | print | quit
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

public static class Program {
    /// <summary>
    /// One frame is a thirtieth of a second, used both as the time step handed to Player.Step and
    /// as the real sleep, (int)(33.33) = 33 ms.
    /// </summary>
    private const float FRAME = 1 / 30f;

    public static int Main(string[] _args) {
        TScenes.Load(TScenes.Configure(_args));
        BlockingCollection<string> voLines = new BlockingCollection<string>();
        // Stdin is read on its own thread so a blocking ReadLine never stalls frames; being a
        // background thread, it can't keep the process alive.
        new Thread(() => {
            string vo;
            while ((vo = Console.ReadLine()) != null) voLines.Add(vo);
            // CompleteAdding at end of input lets IsCompleted turn true once the queued lines are
            // all taken, which ends the main loop.
            voLines.CompleteAdding();
        }) { IsBackground = true }.Start();
        bool voRunning = true;
        // At most one command is taken per frame, and a frame runs whether or not a line was
        // waiting.
        while (voRunning && !voLines.IsCompleted) {
            if (voLines.TryTake(out string voLine)) voRunning = Command(voLine.Trim());
            // &= still calls Frame after a command returned false, so quit runs one last frame
            // before the loop stops.
            voRunning &= Frame();
        }
        return 0;
    }

    private static bool Frame() {
        bool vo = Player.Step(FRAME);
        Thread.Sleep((int)(FRAME * 1000));
        return vo;
    }

    private static bool Command(string _line) {
        // A limit of three parts keeps the rest of the line whole, e.g. "type Name_Input Hello
        // World" gives "Hello World" as the text; a blank line gives no parts and is skipped.
        string[] vo = _line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        if (vo.Length == 0) return true;
        string voArg = vo.Length > 1 ? vo[1] : string.Empty;
        switch (vo[0]) {
            case "click":
                // N counts from 1 and defaults to the first match; a non-numeric N makes int.Parse
                // throw.
                Button voButton = TScenes.Find<Button>(voArg, vo.Length > 2 ? int.Parse(vo[2]) : 1);
                if (voButton == null || !voButton.interactable) Console.WriteLine("(no button " + voArg + " to click)");
                else voButton.onClick.Invoke();
                break;
            case "type":
                InputField voField = TScenes.Find<InputField>(voArg);
                if (voField == null) {
                    Console.WriteLine("(no input field " + voArg + ")");
                    break;
                }
                voField.text = vo.Length > 2 ? vo[2] : string.Empty;
                // The text is set directly and onEndEdit is then fired with it, as when a player
                // finishes editing.
                voField.onEndEdit.Invoke(voField.text);
                break;
            case "slide":
                Slider voSlider = TScenes.Find<Slider>(voArg);
                if (voSlider == null) Console.WriteLine("(no slider " + voArg + ")");
                else if (vo.Length < 3) Console.WriteLine("(no value for slider " + voArg + ")");
                else voSlider.value = float.Parse(vo[2], CultureInfo.InvariantCulture);
                break;
            case "escape":
                Player.Press(KeyCode.Escape);
                break;
            case "pick":
                // This only sets the file that the next gallery request will return; nothing is
                // picked yet.
                AndroidCamera.Picked_File = voArg;
                break;
            case "wait":
                if (vo.Length < 2) {
                    Console.WriteLine("(no seconds to wait)");
                    break;
                }
                // The bound is parsed again on each pass; "wait 1" runs about 30 frames, and it
                // returns false as soon as a frame ends the game.
                for (float t = 0; t < float.Parse(voArg, CultureInfo.InvariantCulture); t += FRAME) {
                    if (!Frame()) return false;
                }
                break;
            case "print":
                Console.WriteLine("---- screen ----");
                foreach (string voText in TScenes.Screen()) Console.WriteLine(voText);
                break;
            case "quit":
                return false;
            default:
                Console.WriteLine("(unknown command " + vo[0] + ")");
                break;
        }
        return true;
    }
}
