/*
 * Keeps the player's level consistent with their experience, both stored as item counts in one
 * named inventory on the player. Start looks the inventory up and calls Normalize once to
 * reconcile the two counts. Only after that does it subscribe OnResourceChanged, so later
 * experience changes can raise the level. The level earned by an amount of experience comes from
 * PSConfig. A level up is broadcast through the static LevelUp event and followed by a save
 * request.
 */
using UnityEngine;
using System;

namespace Ixlaria 
{
    public class PSLevelManager : MonoBehaviour
    {
        private PSInventory inventory;

        /// <summary>
        /// These three names must match the inventory and item names used elsewhere, because
        /// OnResourceChanged compares them with plain string equality.
        /// </summary>
        public string LevelingInventoryName = "currency";
        public string XpCurrencyName = "xp";
        public string LevelCurrencyName = "level";

        public long XP
        {
            get { return inventory.GetCount(XpCurrencyName); }
        }

        public long Level
        {
            get { return inventory.GetCount(LevelCurrencyName); }
        }

        public static event LevelUpHandler LevelUp;

        void Start()
        {
            inventory = PSGlobals.GetManager<PSPlayer>().GetInventory(LevelingInventoryName);
            // Returning here also skips the subscription below, so OnResourceChanged only ever
            // runs with a non-null inventory.
            if (inventory == null)
            {
                Debug.Log("PSXpNormalize.Start: inventory '" + LevelingInventoryName + "' is missing.");
                return;
            }

            Normalize();

            PSEngineNotifications.ResourceChanged += OnResourceChanged;
        }

        void OnDestroy()
        {
            PSEngineNotifications.ResourceChanged -= OnResourceChanged;
        }

        private void Normalize()
        {
            long xp = inventory.GetCount(XpCurrencyName);
            long currentLevel = inventory.GetCount(LevelCurrencyName);

            UnityEngine.Debug.Log ("Start the Level Manager " + xp + " " + currentLevel);

            ProtoLevel level = PSConfig.GetProtoLevelForXp(xp);

            // if the player is not the correct level, set it to the correct level for now. 

            if (currentLevel != level.level)
            {
                // Here the stored level is above what the experience earns, e.g. level 3 with 50
                // xp that maps to level 2. Experience is raised to level 3's requirement, say 100,
                // by adding 100 - 50 = 50. In the other branch the level is raised instead, e.g.
                // stored 1 with xp mapping to 4 adds 3. A level is never lowered here.
                if (currentLevel > level.level)
                {
                    // the player has too little xp so set the xp to be the min xp requiremnt for the current level
                    ProtoLevel plevel = PSConfig.GetProtoLevelForLevel(currentLevel);
                    long diff = plevel.xpRequirement - xp;
                    inventory.Add (XpCurrencyName, diff);
                }
                else
                {
                    // currentLevel < level.level
                    long diff = level.level - currentLevel;
                    inventory.Add(LevelCurrencyName, diff);
                }
            }
        }

        private void OnResourceChanged(string inventoryName, string itemName, long amount, long delta)
        {
            // A null inventory name is not filtered out and is treated as this inventory.
            if (inventoryName != null && !inventoryName.Equals(LevelingInventoryName))
            {
                return;
            }

            if (itemName == XpCurrencyName)
            {
                ProtoLevel level = PSConfig.GetProtoLevelForXp(amount);
                long playerLevel = inventory.GetCount(LevelCurrencyName);

                // A jump of several levels, e.g. from 2 to 5, adds 3 at once and raises LevelUp
                // once, with the level 5 entry.
                if (playerLevel < level.level)
                {
                	// only allow increases in level from xp

                    long diff = level.level - playerLevel;
                    inventory.Add(LevelCurrencyName, diff);

                    if (LevelUp != null)
                    {
                        LevelUp(this, level);
                    }

                    PSApplication.RequestSaveUserBlob();
                }
            }
        }
    }
}
