/*
 * Animates twelve child images named Loading_Image0 to Loading_Image11 as a spinner of graded
 * brightness, and shows or hides its own object.
 */
using UnityEngine;
using UnityEngine.UI;

public class TBusy_Image : MonoBehaviour {

    private Image[] Loading_Image_ary = new Image[12];

    public TBusy_Image() {
    }

    private void Awake() {
        for (int i=0; i<12; i++) {
            Loading_Image_ary[i] = THelper.GetChild_Component<Image>(gameObject, string.Format("Loading_Image{0}", i));
        }
    }
    void Start() {

    }

    void Update() {
        // voI steps twelve times a second, and image (voI+i)%12 gets brightness i/12. At voI 12,
        // image 0 is black and image 11 nearly white.
        int voI = (int)(Time.time*12);
        for (int i = 0; i < 12; i++) {
            Loading_Image_ary[(voI + i) % 12].color = Color.Lerp(Color.black, Color.white, i / 12f);
        }
    }

    public void Show() {
        gameObject.SetActive(true);
    }
    public void Hide() {
        gameObject.SetActive(false);
    }

}
