using System.Collections.Generic;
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
}
