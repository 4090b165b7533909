using System.Linq;
using UnityEngine;

namespace Tests {
    /// <summary>
    /// Starts CytarenSdk as a game does: a GameObject with the component added.
    /// </summary>
    static class Game {
        public static CytarenSdk Start() {
            return new GameObject("Game").AddComponent<CytarenSdk>();
        }

        /// <summary>
        /// Steps one frame and answers what its OnGUI drew.
        /// </summary>
        public static string Frame() {
            Engine.Step(0.1f);
            return string.Join("; ", GUI.drawn);
        }

        public static int Logged(string text) {
            return Debug.logs.Count(line => line.Contains(text));
        }
    }
}
