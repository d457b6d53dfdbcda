// Stand-in for the Risk Of Options settings menu: it keeps the options added to it.
using System.Collections.Generic;
using BepInEx.Configuration;
using RiskOfOptions.Options;

namespace RiskOfOptions
{
    public static class ModSettingsManager
    {
        public static List<CheckBoxOption> options = new();

        public static void AddOption(CheckBoxOption option) => options.Add(option);
    }
}

namespace RiskOfOptions.Options
{
    public class CheckBoxOption
    {
        public readonly ConfigEntry<bool> entry;

        public CheckBoxOption(ConfigEntry<bool> configEntry) => entry = configEntry;
    }
}
