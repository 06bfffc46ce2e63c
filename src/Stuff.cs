/*
 * Defines purchasable items whose owned count is kept in PlayerPrefs under each item's id, and a
 * registry that builds the full catalog. A skill item has one price per level, and its next price
 * is looked up by the count already owned. A consumable has a single price and a count capped at
 * 999. Points is read from storage when the item is built and re-read in AddPoints before each
 * change. ItemsManager builds one Item per ItemType, with names and descriptions localized when it
 * is constructed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Item
{
    /// <summary>
    /// Skill form: entry n of the price list is the price of level n + 1, so the list length is the
    /// number of levels.
    /// </summary>
    public Item(string id, ItemType itemType, string name, string description,
                IList<int> priceByPoints)
    {
        Id = id;
        ItemType = itemType;
        Name = name;
        Description = description;
        PriceByPoints = priceByPoints;
        Points = GetPoints();
        ItemMode = ItemMode.Skill;
    }

    /// <summary>
    /// Consumable form: the single price is wrapped in a one-element list so Price and MaxPoints
    /// can read it like a skill's.
    /// </summary>
    public Item(string id, ItemType itemType, string name, string description, int price)
    {
        Id = id;
        ItemType = itemType;
        Name = name;
        Description = description;
        PriceByPoints = new[] { price };
        Points = GetPoints();
        ItemMode = ItemMode.Consumable;
    }

    public string Id { get; private set; }

    public ItemType ItemType { get; private set; }

    public string Name { get; private set; }

    public string Description { get; private set; }

    public IList<int> PriceByPoints { get; private set; }

    public ItemMode ItemMode { get; private set; }

    /// <summary>
    /// Cached copy of the stored count; it can lag behind PlayerPrefs until AddPoints re-reads it.
    /// </summary>
    public int Points { get; private set; }

    /// <summary>
    /// For a skill, returns the price of the next level, or null once every level is owned.
    /// Example: prices {10, 23, 52} give 10 at 0 points, 52 at 2 points and null at 3.
    /// </summary>
    public int? Price
    {
        get
        {
            switch (ItemMode)
            {
                case ItemMode.Consumable:
                    return PriceByPoints[0];
                case ItemMode.Skill:
                    if (Points >= PriceByPoints.Count)
                        return null;
                    return PriceByPoints[Points];
                default:
                    return PriceByPoints[0];
            }
        }
    }

    /// <summary>
    /// A skill caps at its number of levels; a consumable caps at 999.
    /// </summary>
    public int MaxPoints
    {
        get
        {
            switch (ItemMode)
            {
                case ItemMode.Consumable:
                    return 999;
                case ItemMode.Skill:
                    return PriceByPoints.Count;
                default:
                    return 999;
            }
        }
    }

    /// <summary>
    /// Re-reads storage first, so changes made elsewhere are kept, then adds, caps and saves.
    /// Example: a 10-level skill with 9 stored plus 3 gives 12, which is capped to 10.
    /// </summary>
    public void AddPoints(int quantity)
    {
        Points = GetPoints();
        Points += quantity;
        Points = Mathf.Min(MaxPoints, Points);
        PlayerPrefs.SetInt(Id, Points);
        PlayerPrefs.Save();
    }

    public int GetPoints()
    {
        return PlayerPrefs.GetInt(Id, 0);
    }
}


/// <summary>
/// Building the catalog calls Strings.Get, so the names reflect the language active when the
/// manager is constructed.
/// </summary>
public class ItemsManager
{
    public ItemsManager()
    {
        RegisterItems();
    }

    public IDictionary<ItemType, Item> Items { get; private set; }

    private void RegisterItems()
    {
        // BabyMode and HardMode pass one-element arrays, which picks the skill constructor. They
        // become one-level unlocks: price 3000 until bought once, then null, with MaxPoints 1. The
        // other items are multi-level skills with rising prices. The collection initializer throws
        // if a key is added twice.
        Items = new Dictionary<ItemType, Item>
                    {
                        {
                            ItemType.BabyMode,
                            new Item(Constants.VirtualItemId(ItemType.BabyMode),
                                     ItemType.BabyMode, Strings.Get(StringsKeys.BabyModeName),
                                     Strings.Get(StringsKeys.BabyModeDesc),
                                     new[] { 3000 })
                        }
                        ,
                        {
                           ItemType.HardMode,
                           new Item(Constants.VirtualItemId(ItemType.HardMode),
                                    ItemType.HardMode, Strings.Get(StringsKeys.HardModeName),
                                     Strings.Get(StringsKeys.HardModeDesc),
                                    new[] { 3000 })
                        },
                        {
                           ItemType.MoreHourglassProbability,
                           new Item(Constants.VirtualItemId(ItemType.MoreHourglassProbability),
                                    ItemType.MoreHourglassProbability, Strings.Get(StringsKeys.MoreHourglassProbabilityName),
                                    Strings.Get(StringsKeys.MoreHourglassProbabilityDesc),
                                    new[] { 10, 23, 52, 119, 273, 627, 1442, 3316, 7626, 17539 })
                        },
                        {
                           ItemType.MoreHourglassTime,
                           new Item(Constants.VirtualItemId(ItemType.MoreHourglassTime),
                                    ItemType.MoreHourglassTime, Strings.Get(StringsKeys.MoreHourglassTimeName),
                                    Strings.Get(StringsKeys.MoreHourglassTimeDesc),
                                    new[] { 5, 11, 24, 52, 114, 250, 550, 1210, 2662, 5856 })
                        },
                        {
                           ItemType.MoreInvincibleProbability,
                            new Item(Constants.VirtualItemId(ItemType.MoreInvincibleProbability),
                                    ItemType.MoreInvincibleProbability, Strings.Get(StringsKeys.MoreInvincibleProbabilityName),
                                    Strings.Get(StringsKeys.MoreInvincibleProbabilityDesc),
                                    new[] { 5, 12, 30, 75, 187, 374, 748, 1496, 2992, 5984, 11968 })
                        },
                        {
                           ItemType.MoreInvincibleTime,
                           new Item(Constants.VirtualItemId(ItemType.MoreInvincibleTime),
                                    ItemType.MoreInvincibleTime, Strings.Get(StringsKeys.MoreInvincibleTimeName),
                                    Strings.Get(StringsKeys.MoreInvincibleTimeDesc),
                                    new[] { 20, 40, 80, 160, 320, 640, 1280, 2560, 5120, 10240 })
                        },
                        {
                           ItemType.MoreTong,
                           new Item(Constants.VirtualItemId(ItemType.MoreTong),
                                    ItemType.MoreTong, Strings.Get(StringsKeys.MoreTongName),
                                    Strings.Get(StringsKeys.MoreTongDesc),
                                    new[] { 20, 40, 80, 160, 320, 640, 1280, 2560, 5120, 10240 })
                        },
                        {
                           ItemType.OneMoreLive,
                           new Item(Constants.VirtualItemId(ItemType.OneMoreLive),
                                    ItemType.OneMoreLive, Strings.Get(StringsKeys.OneMoreLiveName),
                                    Strings.Get(StringsKeys.OneMoreLiveDesc),
                                    new[] { 40, 128, 409, 1310, 4194, 13421 })
                        }

                    };
    }
}
