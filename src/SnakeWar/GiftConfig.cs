/*
 * Holds a serializable list of gift entries as a Unity ScriptableObject asset, each with id, type,
 * time, rewards, price strings and two SKU strings.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SnakeWar;

[Serializable]
public class GiftCfgItem
{
  public int         id;
  public int         type;
  public int         time;
  public List<Vector2Int> rewards;
  public string      prePrice;
  public string      price;
  public string      off;
  public string      skuAnd;
  public string      skuIOS;
}

public class GiftConfig : ScriptableObject
{
  public List<GiftCfgItem> items;
}
