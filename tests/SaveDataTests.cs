/*
 * Checks that a value set and saved by one SaveData instance is read back by a fresh instance,
 * with ENGINE_PERSISTENT_DATA_PATH pointed at a unique temp folder; turning off parallel tests
 * stops concurrent tests from sharing that process-wide variable.
 */
using System;
using System.IO;
using UNOSave;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    // Job 36: saved data kept across runs.
    public class SaveDataTests
    {
        [Fact]
        public void ValueSavedIsReadBackByANewRun()
        {
            string dir = Path.Combine(Path.GetTempPath(), "savedata-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("ENGINE_PERSISTENT_DATA_PATH", dir);
            try
            {
                SaveData first = new SaveData();
                first.Attach();
                first.SetValue(SaveDataKeys.PlayerEnterName, "Ada");
                first.Save();

                // A new instance must get the value back from the save_data.bin file that is
                // checked below.
                SaveData second = new SaveData();
                second.Attach();
                Assert.Equal("Ada", second.GetValue(SaveDataKeys.PlayerEnterName));
                Assert.True(File.Exists(Path.Combine(dir, "save_data.bin")));
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }
    }
}
