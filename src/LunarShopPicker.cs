/*
 * Turns each Lunar-tier purchase from a shop terminal in the bazaar scene into choice-cube
 * droplets, leaving other tiers and scenes to the game's own drop code. Awake stores the logger
 * and config toggle in static properties, then applies the Harmony patches, and the prefix reads
 * both later. The prefix acts only on the server: it marks the terminal purchased, sets decay or
 * rental on the pickup, spawns the droplets, clears debt and skips the original method.
 */
using System;
using BepInEx;
using BepInEx.Bootstrap;
using BepInEx.Configuration;
using BepInEx.Logging;
using HarmonyLib;
using RoR2;
using UnityEngine;
using UnityEngine.Networking;

namespace LunarShopPicker
{
    [BepInPlugin(PluginGuid, PluginName, PluginVersion)]
    [BepInDependency("com.rune580.riskofoptions", BepInDependency.DependencyFlags.SoftDependency)]
    public sealed class LunarShopPickerPlugin : BaseUnityPlugin
    {
        public const string PluginGuid = "com.jaltavex.LunarShopPicker";
        public const string PluginName = "LunarShopPicker";
        public const string PluginVersion = "1.0.0";

        /// <summary>
        /// Assigned in Awake; the prefix reads it, so it must be bound before any patched drop
        /// runs.
        /// </summary>
        internal static ConfigEntry<bool> Enabled { get; private set; }
        internal static ManualLogSource Log { get; private set; }

        private void Awake()
        {
            Log = Logger;
            Enabled = Config.Bind("Settings", "Enabled", true,
                "总开关。开启后，时之隙集市（Bazaar Between Time）的月轮商品（Lunar Buds）购买后掉出 Command 神器式的选择方块，可从全部已解锁月轮物品中任选一件。其他商店与掉落不受影响。");

            // Runs after Enabled is bound, because the prefix dereferences Enabled.Value on every
            // call.
            Harmony.CreateAndPatchAll(typeof(ShopPickerPatches));
            RegisterRiskOfOptions();

            Log.LogInfo($"{PluginName} v{PluginVersion} loaded.");
        }

        private void RegisterRiskOfOptions()
        {
            // The options menu is a soft dependency, so registration is skipped when that plugin
            // is not loaded.
            if (!Chainloader.PluginInfos.ContainsKey("com.rune580.riskofoptions"))
            {
                return;
            }

            RiskOfOptions.ModSettingsManager.AddOption(
                new RiskOfOptions.Options.CheckBoxOption(Enabled));
        }
    }

    [HarmonyPatch]
    internal static class ShopPickerPatches
    {
        [HarmonyPatch(typeof(ShopTerminalBehavior), nameof(ShopTerminalBehavior.DropPickup), typeof(bool))]
        [HarmonyPrefix]
        private static bool ReplaceLunarDropWithChoiceCube(ShopTerminalBehavior __instance, bool isDuplicated)
        {
            // Returning true lets the original DropPickup run, so clients and every non-bazaar
            // scene keep the game's behaviour.
            if (!LunarShopPickerPlugin.Enabled.Value || !NetworkServer.active || !IsInBazaar())
            {
                return true;
            }

            var pickup = __instance.CurrentPickup();
            var pickupDef = PickupCatalog.GetPickupDef(pickup.pickupIndex);
            if (pickupDef == null || pickupDef.itemTier != ItemTier.Lunar)
            {
                // 非月轮商品（或无效条目）：保持游戏原始行为。
                return true;
            }

            // Both counts are raised to at least 1 so the loops below always drop something; with
            // debt 0 and dropAmount 0 one cube still spawns.
            if (__instance.dropAmount <= 0)
            {
                __instance.dropAmount = 1;
            }

            if (__instance.debt <= 0)
            {
                __instance.debt = 1;
            }

            // 复刻游戏的购买收尾：衰减值 / 租赁处理（我们跳过原始 DropPickup，需自行完成）
            __instance.SetHasBeenPurchased(true);
            switch (__instance.storageType)
            {
                case ItemStorageType.SingleUse:
                    pickup.decayValue = 1f;
                    break;
                case ItemStorageType.Rental:
                    pickup.isRental = true;
                    break;
            }

            // Falls back to the terminal's own transform when no drop transform is set; the drop
            // velocity is then turned from local into world space.
            var dropXform = __instance.dropTransform ? __instance.dropTransform : __instance.transform;
            var position = dropXform.position;
            var velocity = __instance.transform.TransformVector(__instance.dropVelocity);

            // Spawns debt × dropAmount droplets, all from the same point and velocity; debt 2 with
            // dropAmount 1 gives two cubes.
            for (var j = 0; j < __instance.debt; j++)
            {
                for (var i = 0; i < __instance.dropAmount; i++)
                {
                    var info = new GenericPickupController.CreatePickupInfo
                    {
                        rotation = Quaternion.identity,
                        pickup = pickup,
                        position = position,
                        duplicated = isDuplicated
                    };
                    // The SHOP and COMMAND flags are OR-ed in rather than assigned, so any flags
                    // already set on the info are kept; COMMAND makes the droplet a choice cube.
                    info.artifactFlag |= GenericPickupController.PickupArtifactFlag.SHOP |
                                         GenericPickupController.PickupArtifactFlag.COMMAND;
                    PickupDropletController.CreatePickupDroplet(info, position, velocity);
                }
            }

            // Cleared so the owed drops are not paid out again.
            __instance.debt = 0;

            LunarShopPickerPlugin.Log.LogInfo(
                $"Lunar bud purchase converted to a choice cube: {pickupDef.nameToken} offered as full lunar selection.");
            // False stops Harmony from running the original DropPickup.
            return false;
        }

        private static bool IsInBazaar()
        {
            // A missing scene info yields a null scene, so the check is false; the name compare
            // ignores case.
            var sceneDef = SceneInfo.instance ? SceneInfo.instance.sceneDef : null;
            return sceneDef != null &&
                   string.Equals(sceneDef.baseSceneName, "bazaar", StringComparison.OrdinalIgnoreCase);
        }
    }
}
