// Stand-in for the Android camera / gallery plug-in: the phone's gallery is the picture file that the host
// has set as the picked one.
using System;
using System.IO;
using UnityEngine;

public class AndroidActivityResult {
    public bool IsSucceeded { get; protected set; }
}

public class AndroidImagePickResult : AndroidActivityResult {
    public AndroidImagePickResult(Texture2D _image) {
        Image = _image;
        IsSucceeded = _image != null;
    }
    public Texture2D Image { get; }
}

public class AndroidCamera {
    private static AndroidCamera FInstance;
    public static AndroidCamera Instance { get { return FInstance ?? (FInstance = new AndroidCamera()); } }

    // The gallery's picked picture, set by the host; none or unreadable gives IsSucceeded false.
    public static string Picked_File;

    public event Action<AndroidImagePickResult> OnImagePicked;

    public void GetImageFromGallery() {
        Texture2D vo = null;
        if (File.Exists(Picked_File)) {
            vo = new Texture2D(2, 2, TextureFormat.RGBA32, false);
            if (!vo.LoadImage(File.ReadAllBytes(Picked_File))) vo = null;
        }
        Debug.Log("AndroidCamera: picked " + (vo == null ? "nothing" : Picked_File));
        OnImagePicked?.Invoke(new AndroidImagePickResult(vo));
    }
}
