using System.Reflection;
using BepInEx;
using BepInEx.Bootstrap;
using LunarShopPicker;
using RiskOfOptions;
using RoR2;
using static RoR2.PickupDropletController;
using UnityEngine.Networking;
using Xunit;

public class LunarShopPickerTests
{
    /// <summary>
    /// Runs once for the class. The Risk Of Options GUID is registered before Awake runs, and Buy
    /// later reads options[0], so it relies on Awake having added a checkbox at that point.
    /// </summary>
    static LunarShopPickerTests()
    {
        Chainloader.PluginInfos["com.rune580.riskofoptions"] = new PluginInfo();
        typeof(LunarShopPickerPlugin).GetMethod("Awake", BindingFlags.NonPublic | BindingFlags.Instance)
            .Invoke(new LunarShopPickerPlugin(), null);
        // Index 0 is lunar and index 1 is common; index 2 has no def, so GetPickupDef returns null
        // for it.
        PickupCatalog.defs.Add(new PickupDef { nameToken = "LUNAR", itemTier = ItemTier.Lunar });
        PickupCatalog.defs.Add(new PickupDef { nameToken = "COMMON", itemTier = ItemTier.Tier1 });
    }

    /// <summary>
    /// Each call sets every input, so results never depend on the previous test.
    /// </summary>
    private static void Buy(ShopTerminalBehavior terminal, int index, string scene, bool server, bool enabled)
    {
        // A null scene leaves SceneInfo.instance null, which tests a missing scene.
        SceneInfo.instance = scene == null ? null : new SceneInfo { sceneDef = new SceneDef { baseSceneName = scene } };
        NetworkServer.active = server;
        ModSettingsManager.options[0].entry.Value = enabled;
        // Clearing the droplets makes each case count only its own drops.
        droplets.Clear();
        terminal.pickup.pickupIndex = index;
        // Passing true here is why every droplet should report duplicated.
        terminal.DropPickup(true);
    }

    /// <summary>
    /// With debt 2 and dropAmount 3, a single-use buy gives 6 cubes with decay 1. With both set to
    /// 0, a rental buy still gives one cube with decay 0, flagged as a rental.
    /// </summary>
    [Theory]
    [InlineData(ItemStorageType.SingleUse, 2, 3, 6, 1f)]
    [InlineData(ItemStorageType.Rental, 0, 0, 1, 0f)]
    public void LunarBazaarBuyDropsChoiceCubes(ItemStorageType storage, int debt, int dropAmount, int count, float decay)
    {
        var terminal = new ShopTerminalBehavior { storageType = storage, debt = debt, dropAmount = dropAmount };
        Buy(terminal, 0, "Bazaar", true, true);
        Assert.Equal(count, droplets.Count);
        Assert.All(droplets, droplet =>
        {
            Assert.Equal(GenericPickupController.PickupArtifactFlag.SHOP | GenericPickupController.PickupArtifactFlag.COMMAND, droplet.artifactFlag);
            Assert.Equal(decay, droplet.pickup.decayValue);
            Assert.Equal(storage == ItemStorageType.Rental, droplet.pickup.isRental);
            Assert.True(droplet.duplicated);
        });
        // In either case the terminal ends up purchased with its debt cleared.
        Assert.True(terminal.hasBeenPurchased);
        Assert.Equal(0, terminal.debt);
    }

    /// <summary>
    /// The rows are, in order: a common item, an index past the catalog, a non-bazaar scene, no
    /// scene, a client rather than a server, and the option switched off.
    /// </summary>
    [Theory]
    [InlineData(1, "Bazaar", true, true)]
    [InlineData(2, "Bazaar", true, true)]
    [InlineData(0, "golemplains", true, true)]
    [InlineData(0, null, true, true)]
    [InlineData(0, "Bazaar", false, true)]
    [InlineData(0, "Bazaar", true, false)]
    public void OtherBuysKeepTheGamesOwnDrop(int index, string scene, bool server, bool enabled)
    {
        var terminal = new ShopTerminalBehavior { debt = 2 };
        Buy(terminal, index, scene, server, enabled);
        // The unchanged path gives exactly one droplet with no artifact flags and leaves debt at
        // 2.
        Assert.Equal(0, (int)Assert.Single(droplets).artifactFlag);
        Assert.Equal(2, terminal.debt);
    }
}
