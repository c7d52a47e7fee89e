/*
 * Stores and reads one byte array per signed-in account, doing the file work at once but
 * delivering the result through a callback on a later frame. Without authentication a save reports
 * SaveFailed and a load reports LoadFailed with null data; a missing file also gives LoadFailed.
 */
using System;
using System.IO;
using UnityEngine;

namespace HDModel {
	// The player's cloud save slot under the signed-in Google Play account. Cloud storage is not rebuilt: the
	// slot is a file in the save folder (Application.persistentDataPath). Answers come on the next frame.
	public static class CloudSaveManager {
		public delegate void SaveResultCallback_t(CloudResultCode result);
		public delegate void LoadResultCallback_t(CloudResultCode result, byte[] data);

		public static SaveResultCallback_t SaveResultCallback;
		public static LoadResultCallback_t LoadResultCallback;

		private static string SlotPath {
			get { return Path.Combine(Application.persistentDataPath, "cloudsave_" + GetAccessId() + ".dat"); }
		}

		public static string GetAccessId() {
			return Social.localUser.id;
		}

		public static void SaveRequest(byte[] data) {
			CloudResultCode result = CloudResultCode.SaveFailed;
			if (Social.localUser.authenticated) {
				File.WriteAllBytes(SlotPath, data);
				result = CloudResultCode.SaveSuccess;
			}
			// The callback is captured now, so replacing SaveResultCallback before the answer
			// arrives does not redirect it, and a null callback drops the result.
			SaveResultCallback_t cb = SaveResultCallback;
			Answer.Later(() => { if (cb != null) cb(result); });
		}

		public static void LoadRequest() {
			byte[] data = null;
			if (Social.localUser.authenticated && File.Exists(SlotPath)) {
				data = File.ReadAllBytes(SlotPath);
			}
			LoadResultCallback_t cb = LoadResultCallback;
			Answer.Later(() => { if (cb != null) cb(data != null ? CloudResultCode.LoadSuccess : CloudResultCode.LoadFailed, data); });
		}

		private class Answer : MonoBehaviour {
			private Action m_action;

			public static void Later(Action action) {
				GameObject go = new GameObject("CloudSaveAnswer");
				// Kept across scene loads so an answer is still delivered if the scene changes
				// first.
				UnityEngine.Object.DontDestroyOnLoad(go);
				go.AddComponent<Answer>().m_action = action;
			}

			void Update() {
				// Destroy takes effect after this frame, so the action runs exactly once.
				UnityEngine.Object.Destroy(gameObject);
				m_action();
			}
		}
	}
}
