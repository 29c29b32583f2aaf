/*
 * Polls a fixed file in the temp folder every frame and passes its text to the deep-link manager
 * as a link, then deletes the file. Any file left over is deleted at start, so an old link is not
 * replayed.
 */
using System;
using System.IO;
using FenriRio.UniversalDeepLinking;
using UnityEngine;

namespace App {
    public class DeepLinkFileWatcher : MonoBehaviour {
        private const string CONSTELLATION_DEEP_LINK_TEMP_FILENAME = "constellation_deeplink.txt";

        private string filePath;

        public void Start() {
            filePath = Path.Combine(Path.GetTempPath(), CONSTELLATION_DEEP_LINK_TEMP_FILENAME);
            if (File.Exists(filePath)) {
                File.Delete(filePath);
            }
        }

        public void Update() {
            if (!File.Exists(filePath)) {
                return;
            }

            try {
                var link = File.ReadAllText(filePath);
                DeepLinkManager.Instance.ManuallyTriggerDeepLink(link);
                File.Delete(filePath);
            } catch (IOException e) {
                // A sharing violation means another process still holds the file. The method
                // returns quietly and tries again on a later frame.
                if (e.Message.Contains("Sharing violation")) {
                    return;
                }

                Debug.LogException(e);
            } catch (Exception e) {
                Debug.LogException(e);
            }
        }
    }
}
