// Stand-in for the game, plain: the parts the plugin touches.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace RoR2
{
    public enum ItemTier { Tier1, Lunar }

    public enum ItemStorageType { None, SingleUse, Rental }

    public struct UniquePickup
    {
        public int pickupIndex;
        public float decayValue;
        public bool isRental;
    }

    public class PickupDef
    {
        public string nameToken;
        public ItemTier itemTier;
    }

    public static class PickupCatalog
    {
        public static List<PickupDef> defs = new();

        public static PickupDef GetPickupDef(int index) => index >= 0 && index < defs.Count ? defs[index] : null;
    }

    public class GenericPickupController
    {
        [Flags]
        public enum PickupArtifactFlag { SHOP = 1, COMMAND = 2 }

        public struct CreatePickupInfo
        {
            public Vector3 position;
            public Quaternion rotation;
            public UniquePickup pickup;
            public bool duplicated;
            public PickupArtifactFlag artifactFlag;
        }
    }

    public static class PickupDropletController
    {
        public static List<GenericPickupController.CreatePickupInfo> droplets = new();

        /// <summary>
        /// Only records the info and ignores position and velocity; the game spawns a droplet that
        /// flies off and becomes a pickup.
        /// </summary>
        public static void CreatePickupDroplet(GenericPickupController.CreatePickupInfo info, Vector3 position, Vector3 velocity) => droplets.Add(info);
    }

    public class ShopTerminalBehavior : MonoBehaviour
    {
        public UniquePickup pickup;
        public int dropAmount = 1;
        public int debt = 1;
        public bool hasBeenPurchased;
        public ItemStorageType storageType;
        public Transform dropTransform;
        public Vector3 dropVelocity;

        public UniquePickup CurrentPickup() => pickup;

        public void SetHasBeenPurchased(bool newHasBeenPurchased) => hasBeenPurchased = newHasBeenPurchased;

        /// <summary>
        /// The game's version returns early unless NetworkServer.active is set; this stub drops
        /// either way.
        /// </summary>
        public void DropPickup(bool isDuplicated)
        {
            var position = (dropTransform ? dropTransform : transform).position;
            var info = new GenericPickupController.CreatePickupInfo
            {
                position = position,
                pickup = CurrentPickup(),
                duplicated = isDuplicated
            };
            PickupDropletController.CreatePickupDroplet(info, position, transform.TransformVector(dropVelocity));
        }
    }

    public class SceneDef : ScriptableObject
    {
        public string baseSceneName;
    }

    public class SceneInfo : MonoBehaviour
    {
        public static SceneInfo instance;
        public SceneDef sceneDef;
    }
}
