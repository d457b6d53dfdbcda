// The start: does the host's part (the mod loader and the game) through the stand-ins in stubs/.
#:project ../src/LunarShopPicker.csproj
#:property PublishAot=false
using System;
using System.Reflection;
using LunarShopPicker;
using RoR2;
using UnityEngine.Networking;

// Awake is non-public, so it is found and invoked through reflection on a new plugin.
typeof(LunarShopPickerPlugin).GetMethod("Awake", BindingFlags.NonPublic | BindingFlags.Instance)!
    .Invoke(new LunarShopPickerPlugin(), null);
// Index 0 is lunar and index 1 is common; the loop below uses its counter as the catalog index, so
// it buys each def once.
PickupCatalog.defs.Add(new PickupDef { nameToken = "LUNAR_ITEM_NAME", itemTier = ItemTier.Lunar });
PickupCatalog.defs.Add(new PickupDef { nameToken = "COMMON_ITEM_NAME", itemTier = ItemTier.Tier1 });
// Server mode and the bazaar scene let the plugin treat the lunar buy differently from the common
// one.
NetworkServer.active = true;
SceneInfo.instance = new SceneInfo { sceneDef = new SceneDef { baseSceneName = "bazaar" } };

for (var index = 0; index < PickupCatalog.defs.Count; index++)
{
    var terminal = new ShopTerminalBehavior { debt = 2, storageType = ItemStorageType.SingleUse };
    terminal.pickup.pickupIndex = index;
    terminal.DropPickup(false);
}

// Prints every recorded droplet's name, flags and decay so the two purchases can be compared.
foreach (var info in PickupDropletController.droplets)
{
    Console.WriteLine($"{PickupCatalog.GetPickupDef(info.pickup.pickupIndex).nameToken}: flags {info.artifactFlag}, decay {info.pickup.decayValue}");
}
