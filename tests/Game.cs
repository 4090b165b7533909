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

        public static int Logged(string text) {
            return Debug.logs.Count(line => line.Contains(text));
        }
    }
}
