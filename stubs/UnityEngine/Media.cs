// Stand-in for Unity (UnityEngine): textures (pixels kept; PNG/JPEG through StbImageSharp/StbImageWriteSharp),
// sprites, WWW/WWWForm over HttpClient, and the plain sound, camera and animation parts (they log what they are told).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using StbImageSharp;
using StbImageWriteSharp;

namespace UnityEngine {
    public class Texture : Object {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    // Row 0 is the bottom row, as in Unity.
    public sealed class Texture2D : Texture {
        internal Color[] FPixels;

        /// <summary>
        /// The texture format and mip chain arguments are ignored here; every texture holds plain
        /// Color pixels.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) {
            Resize(width, height);
        }
        internal void Resize(int _width, int _height) {
            width = _width;
            height = _height;
            FPixels = new Color[_width * _height];
        }
        public void SetPixel(int x, int y, Color color) {
            if (x >= 0 && y >= 0 && x < width && y < height) FPixels[y * width + x] = color;
        }
        public Color GetPixelBilinear(float u, float v) {
            float voX = u * width - 0.5f;
            float voY = v * height - 0.5f;
            int voX0 = (int)Math.Floor(voX);
            int voY0 = (int)Math.Floor(voY);
            Color voBottom = Color.Lerp(Pixel(voX0, voY0), Pixel(voX0 + 1, voY0), voX - voX0);
            Color voTop = Color.Lerp(Pixel(voX0, voY0 + 1), Pixel(voX0 + 1, voY0 + 1), voX - voX0);
            return Color.Lerp(voBottom, voTop, voY - voY0);
        }
        private Color Pixel(int _x, int _y) {
            return FPixels[Math.Clamp(_y, 0, height - 1) * width + Math.Clamp(_x, 0, width - 1)];
        }
        /// <summary>
        /// Empty here, because pixels are read straight from FPixels, unlike Unity, where Apply
        /// uploads the changed pixels to the graphics card.
        /// </summary>
        public void Apply() {
        }
    }

    public static class ImageConversion {
        public static bool LoadImage(this Texture2D tex, byte[] data) {
            ImageResult vo;
            try {
                vo = ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
            } catch (Exception) {
                return false;
            }
            tex.Resize(vo.Width, vo.Height);
            for (int i = 0; i < vo.Width * vo.Height; i++) {
                int voRow = vo.Height - 1 - i / vo.Width;
                tex.FPixels[voRow * vo.Width + i % vo.Width] = new Color32(vo.Data[i * 4], vo.Data[i * 4 + 1], vo.Data[i * 4 + 2], vo.Data[i * 4 + 3]);
            }
            return true;
        }
        public static byte[] EncodeToPNG(this Texture2D tex) {
            return Encode(tex, (w, d, s) => w.WritePng(d, tex.width, tex.height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, s));
        }
        public static byte[] EncodeToJPG(this Texture2D tex) {
            return Encode(tex, (w, d, s) => w.WriteJpg(d, tex.width, tex.height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, s, 75));
        }
        private static byte[] Encode(Texture2D _tex, Action<ImageWriter, byte[], Stream> _write) {
            byte[] vo = new byte[_tex.width * _tex.height * 4];
            for (int i = 0; i < _tex.width * _tex.height; i++) {
                Color voC = _tex.FPixels[(_tex.height - 1 - i / _tex.width) * _tex.width + i % _tex.width];
                vo[i * 4] = (byte)Math.Round(Mathf.Clamp01(voC.r) * 255);
                vo[i * 4 + 1] = (byte)Math.Round(Mathf.Clamp01(voC.g) * 255);
                vo[i * 4 + 2] = (byte)Math.Round(Mathf.Clamp01(voC.b) * 255);
                vo[i * 4 + 3] = (byte)Math.Round(Mathf.Clamp01(voC.a) * 255);
            }
            MemoryStream rs = new MemoryStream();
            _write(new ImageWriter(), vo, rs);
            return rs.ToArray();
        }
    }

    public sealed class Sprite : Object {
        internal Sprite(Texture2D _texture, Rect _rect) {
            texture = _texture;
            rect = _rect;
        }
        public Texture2D texture { get; }
        internal Rect rect { get; }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) {
            return new Sprite(texture, rect);
        }
        /// <summary>
        /// The pivot and pixelsPerUnit are ignored here; only the texture and rectangle are kept.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) {
            return new Sprite(texture, rect);
        }
    }

    public sealed class AudioClip : Object {
    }
    public class AudioBehaviour : Behaviour {
    }
    public sealed class AudioListener : AudioBehaviour {
    }
    public sealed class AudioSource : AudioBehaviour {
        public float pitch { get; set; } = 1;
        public float volume { get; set; } = 1;
        /// <summary>
        /// Nothing is played here; the clip name and volume are only logged.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale) {
            Debug.Log("AudioSource.PlayOneShot " + clip.name + " " + volumeScale);
        }
    }

    public sealed class Camera : Behaviour {
        /// <summary>
        /// This returns any active Camera here, unlike Unity, which returns the enabled camera
        /// tagged MainCamera.
        /// </summary>
        public static Camera main { get { return Object.FindObjectOfType(typeof(Camera)) as Camera; } }
    }

    public sealed class Animation : Behaviour {
        public bool Play() {
            Debug.Log("Animation.Play " + name);
            return true;
        }
    }

    public sealed class RectTransformUtility {
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint) {
            // The camera is ignored and the point comes back unchanged here, unlike Unity, which
            // projects it through the camera.
            return worldPoint;
        }
    }

    public class WWWForm {
        internal readonly MultipartFormDataContent FContent = new MultipartFormDataContent();
        public void AddField(string fieldName, string value) {
            FContent.Add(new StringContent(value ?? string.Empty), fieldName);
        }
        public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType) {
            ByteArrayContent vo = new ByteArrayContent(contents);
            vo.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue(mimeType);
            FContent.Add(vo, fieldName, fileName);
        }
    }

    // A real HTTP request, started in the constructor; error is null on success.
    public class WWW {
        private static readonly HttpClient FClient = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        private readonly Task<(byte[], string)> FTask;

        public WWW(string url) : this(url, null) {
        }
        public WWW(string url, WWWForm form) {
            FTask = Fetch(url, form);
        }
        private static async Task<(byte[], string)> Fetch(string _url, WWWForm _form) {
            try {
                HttpResponseMessage vo = _form == null ? await FClient.GetAsync(_url) : await FClient.PostAsync(_url, _form.FContent);
                byte[] voBytes = await vo.Content.ReadAsByteArrayAsync();
                return (voBytes, vo.IsSuccessStatusCode ? null : (int)vo.StatusCode + " " + vo.ReasonPhrase);
            } catch (Exception e) {
                return (new byte[0], e.Message);
            }
        }
        public bool isDone { get { return FTask.IsCompleted; } }
        public string error { get { return isDone ? FTask.Result.Item2 : null; } }
        public byte[] bytes { get { return isDone ? FTask.Result.Item1 : new byte[0]; } }
        public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }
        public Texture2D texture {
            get {
                Texture2D vo = new Texture2D(2, 2, TextureFormat.RGBA32, false);
                vo.LoadImage(bytes);
                return vo;
            }
        }
    }
}
