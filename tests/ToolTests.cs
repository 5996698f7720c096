using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using GallaNix.Localization;
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using Valdemex.Util;
using Xunit;

namespace Tests
{
    // Jobs 39 and 40, the parts for other programs, in-process on the engine stand-in: the localisation import tool
    // run with the stand-in extractor, the button-prompt bar, the frame-rate overlay and the blur tween.
    public class ToolTests
    {
        // The editor's part: the project folder holds the extractor, the asset names the service and the folder under
        // Assets; the language file written there is read by the game's own locale reader.
        [Fact]
        public void TheImporterWritesALanguageFileTheGameReads()
        {
            string project = Path.Combine(Path.GetTempPath(), "editor-" + Guid.NewGuid().ToString("N"));
            string tools = Path.Combine(project, "Tools", "Oasis");
            Directory.CreateDirectory(tools);
            foreach (string file in Directory.GetFiles(AppContext.BaseDirectory, "Vendor.Tools.Oasis.Extractor*"))
                File.Copy(file, Path.Combine(tools, Path.GetFileName(file)));
            if (File.Exists(Path.Combine(tools, "Vendor.Tools.Oasis.Extractor")))
                File.Copy(Path.Combine(tools, "Vendor.Tools.Oasis.Extractor"), Path.Combine(tools, "Vendor.Tools.Oasis.Extractor.exe"));
            string service = Path.Combine(project, "service.json");
            File.WriteAllText(service, "{ \"languages\": [ { \"name\": \"English\", \"master\": true }, { \"name\": \"French\" } ], " +
                "\"terms\": [ { \"id\": 7, \"name\": \"UI_OPTION_OK\", \"texts\": { \"English\": \"OK\", \"French\": \"D'accord & merci\" } } ] }");
            string cwd = Directory.GetCurrentDirectory(), resources = Resources.Root;
            if (Environment.GetEnvironmentVariable("DOTNET_ROOT") == null && Environment.GetEnvironmentVariable("DOTNET_HOST_PATH") != null)
                Environment.SetEnvironmentVariable("DOTNET_ROOT", Path.GetDirectoryName(Environment.GetEnvironmentVariable("DOTNET_HOST_PATH")));
            try
            {
                Directory.SetCurrentDirectory(project);
                LocalizationImporter importer = ScriptableObject.CreateInstance<LocalizationImporter>();
                importer.OasisUrl = service;
                importer.ImportFilePath = "Resources/Localization";
                importer.ProcessImportOasisFiles();
                Assert.True(File.Exists(Path.Combine(project, "Assets", "Resources", "Localization", "oasis_french.xml")));

                Resources.Root = Path.Combine(project, "Assets", "Resources");
                EngineLoop.Reset();
                LocalizationManager game = (LocalizationManager)Activator.CreateInstance(typeof(LocalizationManager), true);
                typeof(LocalizationManager).GetMethod("ImportLocale", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(game, new object[] { new List<Language>(), new List<TermData>() });
                game.CurrentLanguage = "French";
                Assert.Equal("French", game.CurrentLanguage);
                Assert.Equal("D'accord & merci", game.GetTermTranslation("UI_OPTION_OK"));
            }
            finally
            {
                Directory.SetCurrentDirectory(cwd);
                Resources.Root = resources;
                EngineLoop.Reset();
                Directory.Delete(project, true);
            }
        }

        static ButtonsManager_v2 NewPromptBar()
        {
            EngineLoop.Reset();
            RootScript.Attach();
            LocalizationManager.Instance.Init();
            LocalizationManager.Instance.CurrentLanguage = "English";
            GameObject bar = new GameObject("PromptBar");
            bar.AddComponent<UIPanel>();
            ButtonsManager_v2 buttons = bar.AddComponent<ButtonsManager_v2>();
            EngineLoop.Step();
            return buttons;
        }

        static string[] Shown(ButtonsManager_v2 bar)
        {
            return bar.transform.Cast<Transform>().Select(t => t.GetComponent<MenuButtonTipItem>().ButtonLabel.GetComponent<UILabel>().text).ToArray();
        }

        // One button per entry of the config string, in order from left to right, blank entries skipped; only the
        // shown buttons can be pressed, and showing another string replaces them (after the show's delay).
        [Fact]
        public void ThePromptBarSpawnsAButtonPerEntryOfItsConfigString()
        {
            ButtonsManager_v2 bar = NewPromptBar();
            bar.ShowButtonsByMenuConfig("A:UI_OPTION_OK;;B:UI_OPTION_NO;X:UI_OPTION_YES", ButtonsManager_v2.Pivot.MIDDLE, true);
            Assert.Equal(new[] { "OK", "No", "Yes" }, Shown(bar));
            float[] x = bar.transform.Cast<Transform>().Select(t => t.localPosition.x).ToArray();
            Assert.True(x[0] < x[1] && x[1] < x[2]);
            Assert.True(bar.pressBtn(ButtonsManager_v2.Btn.B));
            Assert.False(bar.pressBtn(ButtonsManager_v2.Btn.Y));

            bar.ShowButtonsByMenuConfig("Y:UI_OPTION_YES");
            EngineLoop.Run(0.1f);
            Assert.Equal(3, bar.transform.childCount);
            EngineLoop.Run(0.2f);
            Assert.Equal(new[] { "Yes" }, Shown(bar));
            Assert.True(bar.pressBtn(ButtonsManager_v2.Btn.Y));
            EngineLoop.Reset();
        }

        // The overlay is switched on by a touch held for more than 2 s and then labels the frame rate.
        [Fact]
        public void AHeldTouchShowsTheFrameRateOverlay()
        {
            EngineLoop.Reset();
            typeof(SimpleSingleton<HUDFrameDisplay>).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            RootScript.Attach();
            HUDFrameDisplay.Instance.Attach();
            EngineLoop.Run(1.5f);
            Assert.Empty(GUI.Labels);
            Input.FeedTouch(0, Vector2.zero, TouchPhase.Began);
            EngineLoop.Run(2.2f);
            Input.FeedTouch(0, Vector2.zero, TouchPhase.Ended);
            EngineLoop.Step();
            Assert.Equal(new[] { "FPS:", "60" }, GUI.Labels);
            EngineLoop.Reset();
        }

        // Begun again on an object that has one, the blur goes on from where it is to the new level.
        [Fact]
        public void TheBlurBegunAgainGoesToTheNewLevel()
        {
            EngineLoop.Reset();
            GameObject camera = new GameObject("Camera");
            TweenBlur.Begin(camera, 0.25f, 8f, 0.5f);
            EngineLoop.Run(0.5f);
            Assert.Equal(8, camera.GetComponent<Blur>().iterations);
            TweenBlur.Begin(camera, 0.25f, 4f);
            EngineLoop.Run(0.5f);
            Assert.Equal(4, camera.GetComponent<Blur>().iterations);
            Assert.Equal(1f, camera.GetComponent<ColorCorrectionComponent>().luminance);
            EngineLoop.Reset();
        }
    }
}
