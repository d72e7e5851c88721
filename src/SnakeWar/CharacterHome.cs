/*
 * Drives a decorative snake that wanders the map. Awake builds a 20-segment body under this
 * transform, and OnEnable puts the segments near the map's minimum z and picks a random target
 * point. ChangeDir starts a chain of tweens that eases rotSpeed down and back up, turns the
 * velocity onto the z axis, waits 2–5 s and calls ChangeDir again. FixedUpdate moves and yaws the
 * root each physics step from the shared direction, rotSpeed and targetAngle fields, and MoveBody
 * drags the segments after it. spTween holds the current link of the chain, so killing it stops
 * the loop.
 */
using System.Collections.Generic;
using DG.Tweening;
using SnakeWar.Config;
using UnityEngine;

namespace SnakeWar
{
    public class CharacterHome : MonoBehaviour
    {
        private readonly List<Transform> bodies = new List<Transform>();

        public Transform leader;

        private Vector3 targetP;

        private Tween spTween;
        private float speed;
        /// <summary>
        /// Velocity in world units per second, added each physics step; ChangeDir, the tween
        /// callback and TurnDir all rewrite it.
        /// </summary>
        private Vector3 direction = Vector3.one;
        /// <summary>
        /// Recomputed each FixedUpdate from the z gap to targetP; its sign also decides whether the
        /// first tween callback flips direction.z.
        /// </summary>
        private float targetAngle;
        private float rotSpeed;

        private void Awake()
        {
            for (var i = 0; i < 20; i++)
            {
                var go = Instantiate(GameConfig.I.skinConfigs[0].body);
                go.transform.SetParent(transform);
                go.SetActive(true);
                bodies.Add(go.transform);
            }
        }

        // After SnakeAct.OnCreate has set the player's skin.
        private void Start()
        {
            SetSkin();
        }

        private void OnEnable()
        {
            spTween?.Kill();
            speed = 1.5f;
            rotSpeed = 8;
            direction = Vector3.one;

            var ps = GameConfig.I.mapMinMax;
            var startP = Vector3.zero;
            // All segments start on one spot, two units in from the map's minimum z and one unit
            // below the root plane.
            startP.z = ps.min.z + 2;
            startP.y = -1f;
            foreach (var b in bodies)
            {
                b.localPosition = startP;
            }

            // Target x lies between the map's minimum x plus 4 and 4, and z stays 4 units inside
            // both z limits.
            targetP = new Vector3(Random.Range(ps.min.x + 4, 4),
                0, Random.Range(ps.min.z + 4, ps.max.z - 4));
            ChangeDir();
        }

        private void OnDisable()
        {
            spTween?.Kill();
        }

        public void SetSkin()
        {
            var color = ResSnake.Ins.colors[SnakeGame.mySkin.currentColorIndex];
            foreach (var r in GetComponentsInChildren<Renderer>())
            {
                r.material.color = color;
            }
        }

        private void ChangeDir()
        {
            var mc = GameConfig.I.mapMinMax;
            const float border = 2f;
            var x = mc.max.x - 1;
            // The inner roll gives 0–9 and the outer roll a value from there up to 14, so a result
            // above 9 picks the negative-x heading.
            direction = Random.Range(Random.Range(0, 10), 15) > 9
                ? new Vector3(-x, 0, targetP.z - transform.position.z)
                : new Vector3(x, 0, targetP.z - transform.position.z);
            // direction.z is replaced in both branches. If the target is already behind along the
            // chosen heading, z becomes plus or minus x from the current z, minus on 14 of the 20
            // rolls. Otherwise z is the x gap to the target, widened by border, divided by the x
            // speed, plus the current z. Example: heading +9, position (0,0,0), target x 5 gives
            // (5 + 2) / 9 ≈ 0.78.
            if (direction.x < 0)
            {
                if (targetP.x >= transform.position.x)
                    direction.z = (Random.Range(0, 20) > 5 ? -1 : 1) * x + transform.position.z;
                else
                    direction.z = ((targetP.x - transform.position.x - border) / direction.x) + transform.position.z;
            }
            else
            {
                if (targetP.x <= transform.position.x)
                    direction.z = (Random.Range(0, 20) > 5 ? -1 : 1) * x + transform.position.z;
                else
                    direction.z = ((targetP.x - transform.position.x + border) / direction.x) + transform.position.z;
            }

            // A z outside ±max.z inset by border rerolls the whole choice; the return keeps this
            // call from starting a second tween chain.
            if (direction.z < -mc.max.z + border || direction.z > mc.max.z - border)
            {
                ChangeDir();
                return;
            }

            spTween?.Kill();
            // rotSpeed falls from 3 to 0 over 2 s. Then z may flip to match targetAngle's sign,
            // rotSpeed climbs back to 3 over 2 s, TurnDir runs, and a 2–5 s delay restarts
            // ChangeDir.
            spTween = DOVirtual.Float(3, 0, 2, value => rotSpeed = value) // 控制转头时间
                .SetEase(Ease.Linear).OnComplete(() =>
                {
                    direction.z *= targetAngle < 0 ? -1 : 1;
                    spTween?.Kill();
                    spTween = DOVirtual.Float(0, 3, 2, value => rotSpeed = value) // 控制转头时间
                        .SetEase(Ease.Linear);
                    spTween.OnComplete(() =>
                    {
                        TurnDir();
                        spTween = DOVirtual.DelayedCall(Random.Range(2f, 5f), ChangeDir);
                    });
                });
        }

        private void FixedUpdate()
        {
            if (spTween == null)
                return;

            var a = targetAngle * Time.fixedDeltaTime * rotSpeed;
            transform.Rotate(0, a, 0);
            transform.position += direction * Time.fixedDeltaTime;
            transform.position = GameConfig.I.mapMinMax.ClosestPoint(transform.position);

            var dis = Mathf.Abs(targetP.z - transform.position.z);
            // With only a z component, the signed angle from right about up is -90 when the target
            // is ahead in z, 90 when behind, and 0 when level.
            targetAngle = Vector3.SignedAngle(Vector3.right,
                new Vector3(0, 0, targetP.z - transform.position.z), Vector3.up);
            var symbol = targetAngle > 0 ? 1 : -1;
            // The raw angle is ±90 or 0, so the magnitude is 30 for any distance under 89, and 0
            // from 90 on or when level; at dis 89.5 it is 0.5 × 40 = 20.
            targetAngle = symbol * Mathf.Clamp(Mathf.Clamp01(Mathf.Abs(targetAngle) - dis) * 40,
                0, 30); // 控制：1.如果targetAngle在小于Mathf.Abs(targetP.z - transform.position.z)时，角度变化速度
            // +30 becomes 75, while -30 times -1.5 becomes +45.
            if (dis < 5) // 控制：2.在dis处的targetAngle，变化方向弧度
                if (symbol > 0)
                    targetAngle *= symbol * 2.5f;
                else
                    targetAngle *= symbol * 1.5f;

            if (dis > 2)
                MoveBody();
        }

        private void MoveBody()
        {
            var dis = Mathf.Abs(targetP.z - transform.position.z);

            // 尾巴往后面拉 / Pull tail back
            for (var i = bodies.Count - 1; i > 0; i--) // 如果从0开始，会导致头部不拖尾 / If you start at 0, the head 
            {
                // Each tail segment eases toward the root itself, not toward its neighbour, then
                // faces the segment ahead. Example: dis 45 truncates to a factor of 2, so with a
                // 0.02 s step and speed 1.5 a segment closes 6% of its gap per step.
                var b = bodies[i];
                b.transform.position = Vector3.Lerp(b.transform.position, transform.position, // 四舍五入 / round
                    Time.fixedDeltaTime * speed * Mathf.Max((int) (dis / 20), 1));
                b.transform.LookAt(bodies[i - 1]);
            }

            // 头部逐渐向前移动 / The head gradually moves forward
            var p = bodies[0].localPosition;
            p.z -= speed * Time.fixedDeltaTime * 2;
            bodies[0].localPosition = p;
            bodies[0].LookAt(transform.position); // 当目标点与自己重合的时候，坑定会出BUG / When the target point coincides with itself, it will definitely appear a BUG
        }

        #region API

        /// <summary>
        /// 转方向
        /// </summary>
        private void TurnDir()
        {
            // The old x speed becomes the only component, four times larger along z; an x of -9
            // gives (0, 0, -36).
            var x = direction.x;
            direction = new Vector3(0, 0, x * 4f);
        }

        #endregion
    }
}
