// The game's scripts on the engine stand-in and the window prefabs.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TEngine_Tests : TGame_Test {
    [Fact]
    public void GetChild_Component_finds_active_children_only() {
        GameObject vo = Canvas();
        // The copy is parented under the canvas, so the search from the canvas at the next lines
        // reaches its buttons.
        UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Window/Message_Window")).transform.SetParent(vo.transform);
        TMessage_Window voWindow = TMessage_Window.Instance;
        Assert.Same(voWindow.OK_Button, THelper.GetChild_Component<Button>(vo, "OK_Button"));
        // By default an unknown name throws; passing false at the last line gives null instead,
        // and an inactive child also counts as not found.
        Assert.Throws<Exception>(() => THelper.GetChild_Component<Button>(vo, "No_Such_Button"));
        voWindow.OK_Button.gameObject.SetActive(false);
        Assert.Null(THelper.GetChild_Component<Button>(vo, "OK_Button", false));
    }

    [Fact]
    public void Window_prefab_under_the_canvas_wakes_and_finds_its_children() {
        Canvas();
        TInfo_Window.Instance.Show("你好");
        Assert.Equal("Info_Window", TInfo_Window.Instance.name);
        Assert.Equal("你好", Shown("Info_Text"));
        // The expected width is 14 * 2 + 48 = 76; the 2 matches the two characters of 你好.
        Assert.Equal(new Vector2(14 * 2 + 48, 100), TInfo_Window.Instance.GetComponentsInChildren<Image>()[1].rectTransform.sizeDelta);
    }

    [Fact]
    public void Fader_out_runs_over_frames_ends_inactive_and_calls_back() {
        GameObject voCanvas = Canvas();
        GameObject vo = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Window/Fader_Image"));
        vo.name = "Fader_Image";
        vo.transform.SetParent(voCanvas.transform);
        bool voCalled = false;
        // At 1/30 s a frame, 0.5 s is 15 frames: after 5 frames (about 0.17 s) the alpha is only
        // part of the way down, and after 25 frames (about 0.83 s) the fade has ended.
        TFader_Image.Instance.FaderOut(0.5f, () => voCalled = true);
        Frames(5);
        Assert.True(TFader_Image.Is_Active);
        Assert.InRange(vo.GetComponent<Image>().color.a, 0.4f, 0.99f);
        Frames(20);
        Assert.True(voCalled);
        Assert.False(TFader_Image.Is_Active);
    }

    [Fact]
    public void Busy_image_turns_its_twelve_images_over_frames() {
        Canvas();
        GameObject vo = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Window/Level_Datas_CellView"));
        Image[] voImages = Enumerable.Range(0, 12).Select(i => THelper.GetChild_Component<Image>(vo, "Loading_Image" + i)).ToArray();
        // The first frame sets the starting colours; three more frames must change the first image
        // and leave all 12 reds different from one another.
        Frames(1);
        float voFirst = voImages[0].color.r;
        Frames(3);
        Assert.NotEqual(voFirst, voImages[0].color.r);
        Assert.Equal(12, voImages.Select(i => i.color.r).Distinct().Count());
    }

    [Fact]
    public void Flag_image_without_a_flag_for_the_country_stays_hidden() {
        Canvas();
        GameObject vo = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Window/Options_Window"));
        TFlag_Image voFlag = THelper.GetChild_Component<TFlag_Image>(vo, "Flag_Image");
        Sprite voSprite = Sprite.Create(new Texture2D(2, 2, TextureFormat.RGBA32, false), new Rect(0, 0, 2, 2), Vector2.zero);
        voFlag.GetComponent<Image>().sprite = voSprite;
        voFlag.Hiden();
        // The code is stored in lower case ("ZZ" becomes "zz"); with no flag for it, the sprite
        // set above is kept and the image stays hidden.
        voFlag.Country_Code = "ZZ";
        Assert.Equal("zz", voFlag.Country_Code);
        Assert.Same(voSprite, voFlag.GetComponent<Image>().sprite);
        Assert.False(voFlag.gameObject.activeSelf);
    }

    [Fact]
    public void FX_camera_shows_words_ok_at_a_point_and_hides_it_after_its_time() {
        Canvas();
        UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Window/FX_Camera")).name = "FX_Camera";
        Frames(1);
        TFX_Camera.Instance.Display_Words_OK(new Vector3(10, 20, 0));
        GameObject vo = GameObject.Find("FX_Words_OK_0");
        // Each call makes a new object numbered from 0; the position prints with one decimal
        // place.
        Assert.Equal("(10.0, 20.0, 0.0)", vo.transform.position.ToString());
        TFX_Camera.Instance.Display_Words_OK(new Vector3(1, 2, 0));
        Assert.NotNull(GameObject.Find("FX_Words_OK_1"));
        // One frame of 2.9 s leaves the words shown and a further 0.2 s (3.1 s in all) hides them,
        // so their time lies between those two.
        Frames(1, 2.9f);
        Assert.True(vo.activeSelf);
        Frames(1, 0.2f);
        Assert.False(vo.activeSelf);
    }

    [Fact]
    public void FPS_display_draws_the_frame_rate() {
        Canvas();
        new GameObject().AddComponent<TFPSDisplay>();
        // 120 frames of 1/30 s is 4 s of even frames, so the display settles on 30.
        Frames(120);
        Assert.StartsWith("30 FPS ", TScenes.Screen().Single(s => s.Contains("FPS")));
    }
}
