/*
 * Holds one snake's configuration and fills it from a thirteen-column CSV row, parsing ints,
 * invariant-culture floats, x|y vectors and ';'-separated lists.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

namespace SnakeWar;

public struct SnakeItem
{
  public int            name;          //蛇的名称
  public int            nutrition;     //营养度
  public int            maxBody;       //节点最大值
  public float          safeRadius;    //安全半径
  public float          judgeRadius;   //身体大小的判断半径
  public Vector2Int     born;          //出生时身体长度
  public Vector2Int     minMove;       //移动时节点最小增加能量限制(N移动一次增加)
  public Vector2Int     maxMove;       //移动时节点最大增加能量限制(N移动一次增加)
  public int            style;         //样式[神话巨物;热带海洋;奇异]
  public List<Vector2Int> avoidWeight; //躲避行为权重
  public List<Vector2>    avoidParam;  //对于躲避行为进行的参数
  public float          attackProb;    //被攻击的概率
  public float          attackCD;      //攻击反击的CD

  // Columns in field order; a Vector2Int is "x|y", a list is "x|y" pairs joined by ';'.
  public void FromCsv(string[] row)
  {
    // Invariant culture makes '.' the decimal separator on every device locale.
    float ParseFloat(string s) => float.Parse(s, CultureInfo.InvariantCulture);
    // Uses the first two entries from SeTools.GetCsvList as x and y, so fewer than two entries
    // throws.
    Vector2Int ParseVector(string s) { List<int> l = SeTools.GetCsvList(s); return new Vector2Int(l[0], l[1]); }
    name = int.Parse(row[0]);
    nutrition = int.Parse(row[1]);
    maxBody = int.Parse(row[2]);
    safeRadius = ParseFloat(row[3]);
    judgeRadius = ParseFloat(row[4]);
    born = ParseVector(row[5]);
    minMove = ParseVector(row[6]);
    maxMove = ParseVector(row[7]);
    style = int.Parse(row[8]);
    avoidWeight = row[9].Split(';').Select(ParseVector).ToList();
    // Splits on ';' then '|', e.g. "0.5|2;1|3" gives [(0.5,2),(1,3)]; an empty cell throws
    // FormatException.
    avoidParam = row[10].Split(';').Select(s => s.Split('|')).Select(p => new Vector2(ParseFloat(p[0]), ParseFloat(p[1]))).ToList();
    attackProb = ParseFloat(row[11]);
    attackCD = ParseFloat(row[12]);
  }
}
