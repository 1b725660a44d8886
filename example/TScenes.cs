// The host's part (what Unity's scenes and player would do): the scenes built from the prefabs, the
// command-line settings, and the screen print. Used by Program and by the tests.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class TScenes {
    // --server URL, --device ID, --data DIR, --cache DIR, --idiom URL-FORMAT; returns --scene (Title by default).
    public static string Configure(string[] _args) {
        string voScene = "Title";
        for (int i = 0; i + 1 < _args.Length; i += 2) {
            string vo = _args[i + 1];
            switch (_args[i]) {
                case "--server": PlayerPrefs.SetString("Server_Url", vo); break;
                case "--idiom": PlayerPrefs.SetString("Idiom_Url", vo); break;
                case "--device": SystemInfo.deviceUniqueIdentifier = vo; break;
                case "--data": Application.dataPath = vo; break;
                case "--cache": Application.temporaryCachePath = vo; break;
                case "--scene": voScene = vo; break;
                default: throw new System.ArgumentException("unknown option " + _args[i]);
            }
        }
        Player.Add_Scene("Title", Title);
        Player.Add_Scene("Update_Level", () => Tool<TUpdate_Level>("Update_Level"));
        Player.Add_Scene("Tools", () => Tool<TTools_Manger>("Tools_Manger"));
        // The scene that the Exit button's OK loads: the player ends.
        Player.Add_Scene("ExitGame", Application.Quit);
        return voScene;
    }

    public static void Load(string _scene) {
        SceneManager.LoadScene(_scene, LoadSceneMode.Single);
    }

    // The title scene: a Canvas with the windows that the scripts find without a Resources fallback,
    // the FX camera, a camera and the scene's manager.
    private static void Title() {
        GameObject voCanvas = new GameObject();
        voCanvas.name = "Canvas";
        foreach (string vo in new[] { "TLevels_Window", "LeaderBoard_Window", "Message_Window", "Options_Window", "Busy_Window", "Fader_Image", "Message_Toast" }) {
            Prefab(vo).transform.SetParent(voCanvas.transform);
        }
        Prefab("FX_Camera");
        Camera();
        GameObject voManager = new GameObject();
        voManager.name = "Title_Manger";
        voManager.AddComponent<TTitle_Manger>();
    }

    private static void Tool<T>(string _name) where T : MonoBehaviour {
        Camera();
        GameObject vo = new GameObject();
        vo.name = _name;
        vo.AddComponent<T>();
    }

    private static GameObject Prefab(string _name) {
        GameObject voTemplate = Resources.Load<GameObject>("Window/" + _name);
        GameObject vo = Object.Instantiate(voTemplate);
        vo.name = voTemplate.name;
        return vo;
    }

    private static void Camera() {
        GameObject vo = new GameObject();
        vo.name = "Main Camera";
        vo.AddComponent<Camera>();
    }

    // What the player sees: the active texts and input fields in order ("name: text"), then the OnGUI labels.
    public static List<string> Screen() {
        List<string> vo = Object.FindObjectsOfType(typeof(Component))
            .Select(c => c is Text t ? (t.name, t.text) : c is InputField f ? (f.name, f.text) : (null, null))
            .Where(p => !string.IsNullOrEmpty(p.Item2)).Select(p => p.Item1 + ": " + p.Item2).ToList();
        vo.AddRange(Player.Gui());
        return vo;
    }

    // The _nth (from 1) active object of that name with a T.
    public static T Find<T>(string _name, int _nth = 1) where T : Component {
        return Object.FindObjectsOfType(typeof(T)).Cast<T>().Where(c => c.name == _name).ElementAtOrDefault(_nth - 1);
    }
}
