// Stand-in for the RT-Voice asset-store plug-in: no speech device here, so SpeakNative logs the text
// and the culture of its voice.
using UnityEngine;

namespace Crosstales.RTVoice.Model {
    public class Voice {
        public Voice(string culture) {
            Culture = culture;
        }
        public string Culture { get; }
    }
}

namespace Crosstales.RTVoice {
    public class Speaker : MonoBehaviour {
        public static Model.Voice VoiceForCulture(string culture) {
            return new Model.Voice(culture);
        }
        public static void SpeakNative(string text, Model.Voice voice, float rate, float volume) {
            Debug.Log("Speaker [" + voice.Culture + "] " + text);
        }
    }
}
