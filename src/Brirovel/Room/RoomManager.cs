using System.Collections;
using Brirovel.ClientSocket;
using Chat;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Brirovel.Room
{
    public class RoomManager : Singleton<RoomManager>
    {
        public bool PlayerDisconnect { get; set; }

        /// <summary>
        /// Leaves the mini game for the world: the room's chat ends, MainGame and UIGlobal are loaded
        /// as after login, and the user socket re-enters the map, whose JOIN_MAIN_SCREEN answer spawns
        /// the players as it does at login.
        /// </summary>
        public void GoBackToMainGame()
        {
            Config.Instance.SceneStatus = SceneStatus.IS_LOADING_MAIN_SCENE;
            ChatData.Instance.RoomId = string.Empty;
            ChatData.Instance.TeamId = string.Empty;
            ChatData.RoomChats.Clear();
            ChatData.TeamChats.Clear();
            SyncData.Instance.ListPlayerInMap.Clear();

            SceneBase.Instance.LoadScene("MainGame", LoadSceneMode.Single, true);
            SceneBase.Instance.LoadScene("UIGlobal", LoadSceneMode.Additive, true);
            UserSocketClient.SendJoinMainScreen();
            StartCoroutine(WaitMainGameLoaded());
        }

        private IEnumerator WaitMainGameLoaded()
        {
            yield return new WaitUntil(() => Config.Instance.SceneStatus == SceneStatus.IN_MAIN_SCENE);
            if (PlayerDisconnect)
            {
                PlayerDisconnect = false;
                Notice.Instance.Show("Thông báo", "Gặp lỗi kết nối tới máy chủ!", "", "Đóng", null, null, true);
            }
        }
    }
}
