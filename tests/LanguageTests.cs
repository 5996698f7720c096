using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using GallaNix;
using GallaNix.Localization;
using UnityEngine;
using Valdemex.Util;
using Xunit;

namespace Tests
{
    // Job 35: the start-up language and the console's saved language, on a label bound through PlayLinkLocalization.
    public class LanguageTests
    {
        // The app started as a user starts it, on a phone set to that language: the title's Play button.
        [Theory]
        [InlineData("ChineseTraditional", "開始遊戲")]
        [InlineData("French", "Play")]
        public void StartupLanguageFollowsTheSystemLanguageThenTheMaster(string systemLanguage, string play)
        {
            using (var player = new PlayerProcess(new Dictionary<string, string> { { "ENGINE_SYSTEM_LANGUAGE", systemLanguage } }))
            {
                string button = player.WaitFor(d => d.Contains("label="), 30, "PlayGameBtn");
                Assert.Contains("Label label=\"" + play + "\"", button);
            }
        }

        [Fact]
        public void ConsoleSavedLanguageSwitchesTheLabel()
        {
            EngineLoop.Reset();
            LocalizationManager.Instance.Init();
            ConsoleSavesLanguage("English");
            UILabel label = NewLabel("UI_PC_MAIN_MENU_QUIT_GAME_POP_UP_TITLE");
            Assert.Equal("Quit game", label.text);

            ConsoleSavesLanguage("Simplified Chinese");
            Assert.Equal("退出游戏", label.text);

            // A language the phone doesn't have is ignored.
            ConsoleSavesLanguage("Klingon");
            Assert.Equal("退出游戏", label.text);

            ConsoleSavesLanguage("traditional chinese");
            Assert.Equal("退出遊戲", label.text);
        }

        // A label as a prefab holds it: the key set before the object wakes.
        static UILabel NewLabel(string key)
        {
            GameObject go = new GameObject("Label");
            go.SetActive(false);
            UILabel label = go.AddComponent<UILabel>();
            go.AddComponent<PlayLinkLocalization>().LocalizationKey = key;
            go.SetActive(true);
            return label;
        }

        // The console's saved-language message as the connection hands it over (big-endian length, then the
        // BinaryFormatter MessageHead), then the frame's dispatch.
        static void ConsoleSavesLanguage(string language)
        {
            MemoryStream stream = new MemoryStream();
            new BinaryFormatter().Serialize(stream, new MessageHead { m_MsgId = (ushort)MessageId.SyncConsoleSavedLanguage, m_MsgBody = language });
            byte[] message = stream.ToArray();
            byte[] frame = new byte[message.Length + 4];
            frame[0] = (byte)(message.Length >> 24);
            frame[1] = (byte)(message.Length >> 16);
            frame[2] = (byte)(message.Length >> 8);
            frame[3] = (byte)message.Length;
            message.CopyTo(frame, 4);
            PlayLink.Instance.OnRecvMessage(new List<byte[]> { frame });
            SimpleSingleton<NetworksManager>.Instance.Update();
        }
    }
}
