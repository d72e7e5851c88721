using UnityEngine;

namespace SnakeWar;

/// <summary>
///   蛇的数据结构
/// </summary>
public struct SnakeDieBody
{
  public Vector3 position; //位置
  public int     floor;    //所在层级
  public long    delay;    //延迟
  public float   scale;    //缩放测试,如果没有,就是1
  public int     dieObj;   //这个尸体死前躯干节点数量
}
