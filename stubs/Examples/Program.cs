// Stand-in for the engine's editor and for the scenes of other programs, for the parts of the scripts that no
// screen of the app uses:
//   import [<service file>]  the editor's part of the localisation import tool: a project folder holding the
//                            extractor (stubs/Oasis) as Tools/Oasis/Vendor.Tools.Oasis.Extractor.exe, the
//                            LocalizationImporter asset created there with its two fields set, and its
//                            ProcessImportOasisFiles command run; prints the language files written.
//   parts                    places the prompt bar, the frame-rate overlay, the occluder, the blur tween and NGUI's
//                            inventory example scripts on objects as a scene would, runs frames, prints what each did.
using System;
using System.IO;
using GallaNix.Localization;
using UnityEditor.XCodeEditor;
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using Valdemex.Util;

namespace Examples
{
    static class Program
    {
        static int Main(string[] args)
        {
            if (args.Length > 0 && args[0] == "import") return Import(args.Length > 1 ? args[1] : Path.Combine(AppContext.BaseDirectory, "strings.json"));
            if (args.Length > 0 && args[0] == "parts") return Parts();
            Console.Error.WriteLine("usage: Examples import [<service file>] | parts");
            return 1;
        }

        static int Import(string service)
        {
            service = Path.GetFullPath(service);
            string project = Path.Combine(Path.GetTempPath(), "editor-project-" + Guid.NewGuid().ToString("N"));
            string tools = Path.Combine(project, "Tools", "Oasis");
            Directory.CreateDirectory(tools);
            foreach (string file in Directory.GetFiles(AppContext.BaseDirectory, "Vendor.Tools.Oasis.Extractor*"))
                File.Copy(file, Path.Combine(tools, Path.GetFileName(file)));
            string host = Path.Combine(tools, "Vendor.Tools.Oasis.Extractor");
            if (File.Exists(host)) File.Copy(host, host + ".exe");

            Directory.SetCurrentDirectory(project);
            LocalizationImporter importer = ScriptableObject.CreateInstance<LocalizationImporter>();
            importer.OasisUrl = service;
            importer.ImportFilePath = "Resources/Localization";
            Console.WriteLine("project " + project + ": importing from " + importer.OasisUrl);
            importer.ProcessImportOasisFiles();

            string written = Path.Combine(project, "Assets", importer.ImportFilePath);
            if (!Directory.Exists(written)) return 1;
            foreach (string file in Directory.GetFiles(written))
                Console.WriteLine("--- " + Path.GetRelativePath(project, file) + "\n" + File.ReadAllText(file));
            return 0;
        }

        static int Parts()
        {
            RootScript.Attach();
            LocalizationManager.Instance.Init();
            LocalizationManager.Instance.SelectStartupLanguage();

            // The prompt bar: a panel with the bar's script, shown the buttons of a config string.
            GameObject bar = new GameObject("PromptBar");
            bar.AddComponent<UIPanel>();
            ButtonsManager_v2 buttons = bar.AddComponent<ButtonsManager_v2>();
            EngineLoop.Run(0.1f);
            buttons.ShowButtonsByMenuConfig("A:UI_OPTION_OK;B:UI_OPTION_NO;X:UI_OPTION_YES");
            EngineLoop.Run(0.5f);
            foreach (Transform item in bar.transform)
                Console.WriteLine("prompt bar: " + item.name + " \"" + item.GetComponent<MenuButtonTipItem>().ButtonLabel.GetComponent<UILabel>().text + "\" at x " + item.localPosition.x.ToString("0.00"));
            Console.WriteLine("prompt bar: A pressable " + buttons.pressBtn(ButtonsManager_v2.Btn.A) + ", Y pressable " + buttons.pressBtn(ButtonsManager_v2.Btn.Y));

            // The frame-rate overlay, switched on by a touch held for more than 2 s.
            HUDFrameDisplay.Instance.Attach();
            Input.FeedTouch(0, new Vector2(10, 10), TouchPhase.Began);
            EngineLoop.Run(2.5f);
            Input.FeedTouch(0, new Vector2(10, 10), TouchPhase.Ended);
            EngineLoop.Run(0.1f);
            Console.WriteLine("frame-rate overlay: " + string.Join(" ", GUI.Labels));

            // The occluder.
            GameObject wall = new GameObject("Wall");
            wall.AddComponent<OccluderController>();
            EngineLoop.Run(0.1f);
            Console.WriteLine("occluder: occluder " + wall.GetComponent<HighlightableObject>().occluder);

            // The blur tween on a camera, begun again on the camera that has it.
            GameObject camera = new GameObject("Camera");
            camera.AddComponent<Camera>();
            TweenBlur.Begin(camera, 0.25f, 8f, 0.5f);
            EngineLoop.Run(0.5f);
            Console.WriteLine("blur: iterations " + camera.GetComponent<Blur>().iterations + ", luminance " + camera.GetComponent<ColorCorrectionComponent>().luminance);
            TweenBlur.Begin(camera, 0.25f, 4f);
            EngineLoop.Run(0.5f);
            Blur blur = camera.GetComponent<Blur>();
            Console.WriteLine("blur begun again: " + (blur == null ? "no blur left" : "iterations " + blur.iterations + ", luminance " + camera.GetComponent<ColorCorrectionComponent>().luminance));

            // NGUI's inventory example: an item database, a character whose equipment shows on its attachment point,
            // equipment and storage slots, an item equipped by id and one by the random-item button.
            GameObject db = new GameObject("ItemDatabase");
            GameObject sword = new GameObject("SwordModel");
            db.AddComponent<InvDatabase>().items.AddRange(new[]
            {
                new InvBaseItem { id16 = 0, name = "Sword", slot = InvBaseItem.Slot.Weapon, attachment = sword },
                new InvBaseItem { id16 = 1, name = "Shield", slot = InvBaseItem.Slot.Shield },
            });
            GameObject hero = new GameObject("Hero");
            hero.SetActive(false);
            GameObject hand = new GameObject("RightHand");
            hand.transform.SetParent(hero.transform, false);
            hand.AddComponent<InvAttachmentPoint>().slot = InvBaseItem.Slot.Weapon;
            hero.AddComponent<EquipItems>().itemIDs = new[] { 0 };
            hero.SetActive(true);
            UIEquipmentSlot weaponSlot = Slot<UIEquipmentSlot>("WeaponSlot");
            UIStorageSlot storageSlot = Slot<UIStorageSlot>("StorageSlot");
            EngineLoop.Run(0.1f);
            InvEquipment equipment = hero.GetComponent<InvEquipment>();
            weaponSlot.equipment = equipment;
            weaponSlot.slot = InvBaseItem.Slot.Weapon;
            storageSlot.storage = new GameObject("Bag").AddComponent<UIItemStorage>();
            storageSlot.storage.Replace(0, new InvGameItem(1));
            EngineLoop.Run(0.1f);
            Console.WriteLine("inventory: weapon slot shows \"" + weaponSlot.label.text + "\", attachment point holds " + hand.transform.GetChild(0).name);
            Console.WriteLine("inventory: storage slot shows \"" + storageSlot.label.text + "\"");
            GameObject button = new GameObject("EquipRandomButton");
            button.AddComponent<EquipRandomItem>().equipment = equipment;
            button.SendMessage("OnClick");
            EngineLoop.Run(0.1f);
            InvGameItem shield = equipment.GetItem(InvBaseItem.Slot.Shield);
            Console.WriteLine("inventory: after the random-item button the weapon slot shows \"" + weaponSlot.label.text + "\", the shield slot holds " + (shield == null ? "nothing" : "\"" + shield.name + "\""));

            Console.WriteLine("TreeEnum: " + string.Join(", ", Enum.GetNames(typeof(TreeEnum))));
            return 0;
        }

        static T Slot<T>(string name) where T : UIItemSlot
        {
            GameObject go = new GameObject(name);
            T slot = go.AddComponent<T>();
            slot.label = new GameObject(name + "Label").AddComponent<UILabel>();
            slot.label.text = "(empty)";
            return slot;
        }
    }
}
