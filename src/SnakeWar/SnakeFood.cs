/*
 * Food pellets for the snake map, each taken from its region's pool and reused. Init gets or
 * creates the region pool, resets the per-life state and lets OnFoodBuild pick the type.
 * OnShowHide binds a render and glow when the food comes into view and releases them when it
 * leaves. OnBeEat runs once per life: it sets the eater's breath gain, plays the fly-score and
 * sound under static throttles, and schedules OnTimeout 0.2 s later. OnTimeout removes the food
 * from the map, then either returns it to the pool or has the region spawn a replacement at the
 * same spot.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using Random = UnityEngine.Random;

namespace SnakeWar
{
    public class SnakeFood : SnakeEntity, IObjPool
    {
        /// <summary>
        /// Shared by all regions: each OnSpawn call adds one, so the third call gives RenderSort
        /// 53.
        /// </summary>
        public static int Index;

        public RenderFood render;

        public FoodType foodType = FoodType.Candy;

        public bool isBeEat;

        public long DieTime;

        public FoodId fid;

        public SnakeRegion region;

        public bool isDieBreath;

        public int dieObj;

        public float dieScale;

        public int RenderSort;

        private static long lastFlyScore;

        private static int tmpDieScore;

        private static long lastDieScoreTime;

        private static long lastAudioCandy;

        public static SnakeFood Init(SnakeRegion region, FoodId fid, FoodType foodType, Vector3 position, bool isDieBreath = false, int dieObj = 0, float dieScale = 1f)
        {
            // True only when this call creates the pool, so OnSpawn is called here just for the
            // first food from a new pool.
            var isObjNew = region.snakeFoodPool == null;
            if (region.snakeFoodPool == null)
            {
                region.snakeFoodPool = new ObjectPool<SnakeFood>();
            }
            var food = region.snakeFoodPool.Spawn();
            if (isObjNew)
            {
                food.OnSpawn();
            }

            food.fid = fid;

            food.isBeEat = false;

            food.foodType = foodType;

            food.DieTime = 0L;

            food.region = region;

            food.isDieBreath = isDieBreath;

            food.dieObj = dieObj;

            food.dieScale = dieScale;
            
            food.InitPosition(position);

            food.isDead = false;

            // Restarts the breathing phase that OnFixedUpdate advances.
            food.breathRandom = 0f;

            food.bornScaleLeft = RenderFood.BornTime;

            food.size = 1f;

            food.eatRadiusFixValue = food.eatRadius;

            food.timeFlush = food.time;

            food.OnFoodBuild();

            return food;
        }

        /// <summary>
        /// Death-breath food keeps the type passed to Init. All other food re-reads its type from
        /// its id (SnakeConfig), which overrides that argument.
        /// </summary>
        public void OnFoodBuild()
        {
            if (isDieBreath)
            {
                return;
            }
            // The switch below does nothing for the listed types. Only a FoodType value outside
            // them throws.
            foodType = SnakeConfig.FoodBot.Contains(fid) ? FoodType.Bottle : fid == FoodId.Coin ? FoodType.Coin : FoodType.Candy;
            switch (foodType)
            {
                case FoodType.LUCKY:
                    break;
                case FoodType.Coin:
                    break;
                case FoodType.Bottle:
                    break;
                case FoodType.NEW:
                    break;
                case FoodType.Candy:
                    break;
                case FoodType.COMPENSATION:
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        public void OnShowHide(bool isVisible)
        {
            if (isVisible)
            {
                // Reuses a render that is already bound. OnInCamera still runs on every visible
                // call.
                render ??= MonoPools.pools.SpawnFood(fid, foodType);
                render.OnInCamera(this);
                // Corpse food glows while it is drawn.
                if (isDieBreath && dieBreath == null)
                {
                    dieBreath = MonoPools.pools.SpawnDieBreath(render);
                }
            }
            else
            {
                render?.OnOutCamera();
                render = null;
                if (dieBreath != null)
                {
                    // Detaches the glow from this food before dropping the reference.
                    dieBreath.food = null;
                    dieBreath = null;
                }
            }
        }

        public void OnDeSpawn()
        {
            // Stops OnFixedUpdate from advancing breathRandom while the food sits in the pool.
            if (!isStopUpdate)
                isStopUpdate = true;
        }

        public void OnSpawn()
        {
            Index++;
            RenderSort = Index + 50;
        }

        public void OnBeEat(SnakeHead head, bool isCharacter)
        {
            // The slowdown runs before the isBeEat guard, so it also applies to food that is
            // already eaten.
            if (isCharacter && SnakeData.Ins.propMagic)
            {
                if (!SnakeGameEnv.Ins.isRealPlayer)
                {
                    head.DecreaseSpeed();
                }
            }
            if (isBeEat)
            {
                return;
            }
            // Init clears this flag, so everything below runs once per life.
            isBeEat = true;
            render?.OnBeEat(head, isCharacter);
            if (isCharacter)
            {
                // DieTime is 200 on SnakeGame.Now's clock, matching the 0.2 s delayed OnTimeout.
                // Only the character branch sets a breath gain.
                DieTime = SnakeGame.Now + 200L;
                if (foodType == FoodType.COMPENSATION)
                {
                    // Breath gain by type: compensation 15, lucky 12, bottle 8, death-breath
                    // 0.5, everything else 1. Each value is clamped to 0..15.
                    head.DieBreathDelta = Mathf.Clamp(15f, 0, 15f);
                }
                else if (foodType == FoodType.LUCKY)
                {
                    // Type is checked before isDieBreath, so death-breath food of type LUCKY gives
                    // 12, not 0.5.
                    head.DieBreathDelta = Mathf.Clamp(12f, 0, 15f);
                }
                else if (foodType == FoodType.Bottle)
                {
                    head.DieBreathDelta = Mathf.Clamp(8f, 0, 15f);
                }
                else if (isDieBreath)
                {
                    head.DieBreathDelta = Mathf.Clamp(0.5f, 0, 15f);
                }
                else
                {
                    head.DieBreathDelta = Mathf.Clamp(1f, 0, 15f);
                }
                DOVirtual.DelayedCall(0.2f, OnTimeout);
            }
            else
            {
                DieTime = SnakeGame.Now + 200L;
                DOVirtual.DelayedCall(0.2f, OnTimeout);
            }

            if (isCharacter)
            {
                PlayFlyScore(this, head);
            }

            PlayFoodSound(foodType);
        }

        public void OnTimeout()
        {
            if (isDead)
            {
                return;
            }
            // Guards against a second OnTimeout call, so removal and respawn happen once.
            isDead = true;
            SnakeMap.Ins.RemoveSnakeFromRegion(this);
            SnakeMap.Ins.mapFood.Remove(entityId);
            EntityReset();

            // This is a high sentinel. Food that is still on screen drops to 2 below and is
            // respawned. Off-screen food stays above 30 and goes back to the pool.
            healthPoint = 100000L;
            if (isDieBreath)
            {
                // Death-breath food is always returned to the pool and is never respawned. The
                // second OnShowHide then finds nothing left to release.
                region.snakeFoodPool.DeSpawn(this);
                OnShowHide(false);
                var character = SnakeGame.Ins == null ? null : SnakeGame.Ins.character;
                if (character != null && character.head != null && character.head.dieObjId == dieObj)
                {
                    SnakeMap.Ins.isPlayerFoodDieBreathDone = true;
                    return;
                }
            }
            OnShowHide(false);
            if (isDieBreath)
            {
                return;
            }
            if (!SnakeGame.Ins.IsOutCamera(this, eatRadius))
            {
                // Example: visible food gets 2, which is not over 30, so its health is set to 2
                // and the region builds a new food with the same id and type at this position.
                healthPoint = 2L;
            }
            if (healthPoint > 30L)
            {
                region.snakeFoodPool.DeSpawn(this);
                return;
            }
            health.Set(healthPoint);
            healthChanged = true;
            isNetUpdate = true;
            region.RemoveFoodFromRegionKey(this);
            region.NewFoodFromPool(fid, foodType, position, isDieBreath, dieObj);
        }

        /// <summary>
        /// Only the main head's eats place the fly-score, and the same food never triggers it twice
        /// in a row.
        /// </summary>
        private static void PlayFlyScore(SnakeFood food, SnakeHead head)
        {
            if (SnakeGame.Ins.flyScore == null)
            {
                return;
            }
            var foodId = food.entityId;
            if (head.entityId == SnakeGame.Ins.character.head.entityId && foodId != lastFlyScore)
            {
                lastFlyScore = foodId;
                // With nothing pending, the time is reset to 0. The first eat then passes the 100
                // check at once: it adds 1 for dieScale 1, places the score and sets the tally
                // back to 0.
                if (tmpDieScore == 0)
                {
                    lastDieScoreTime = 0L;
                }
                // The cast truncates, so dieScale 1.5 adds 1 and 0.5 adds nothing.
                tmpDieScore += (int)food.dieScale;
                var now = SnakeGame.Now;
                if (Camera.main != null && (now - lastDieScoreTime > 100L || tmpDieScore >= 2))
                {
                    tmpDieScore = 0;
                    lastDieScoreTime = now;
                    var ts = Camera.main.WorldToScreenPoint(food.position);
                    // The eater's score pop-up (SnakeObj.EatScore) plays where the food was.
                    SnakeGame.Ins.flyScore.transform.position = ts;
                }
            }
        }

        /// <summary>
        /// All food types share one 100 ms throttle, so
        /// at most one eat sound plays per 100 ms.
        /// </summary>
        private static void PlayFoodSound(FoodType ft)
        {
            var now = SnakeGame.Now;
            if (now - lastAudioCandy < 100L)
            {
                return;
            }
            // The time is stamped before any sound plays. Eats at 0, 50 and 120 play at 0 and 120
            // only.
            lastAudioCandy = now;

            var res = ResSnake.Ins;

            switch (ft)
            {
                case FoodType.Bottle:
                    SoundMgr.SoundPlay(res.sFoodBottle);
                    break;
                case FoodType.LUCKY:
                // LUCKY and Coin share the coin sound. Candy, COMPENSATION and any other type fall
                // to the candy sound.
                case FoodType.Coin:
                    SoundMgr.SoundPlay(res.sCoins);
                    break;
                case FoodType.NEW:
                    SoundMgr.SoundPlay(res.sCoinDui);
                    break;
                default:
                    SoundMgr.SoundPlay(res.sFoodCandy);
                    break;
            }

        }

        // Times five while the eater's Multiply5 bottle is on.
        private const int Multiply5Mul = 5;

        public RenderDieBreath dieBreath;

        public Vector3 moveHead => position;

        /// <summary>
        /// Init sets size to 1, so this starts out equal to dieScale.
        /// </summary>
        public float scale => size * dieScale;

        // Time at which the bound render gives itself back (set by RenderFood.OnTimeout).
        public double moveOnDieLeft = double.MaxValue;

        public FoodSkillType skill;

        public bool isDestroyRectUpdate;

        // Magnet fly: start time and target.
        public long toFlyTime;

        public Vector3 head;

        public float breathRandom;

        public long bornScaleLeft;

        public bool isImmediateKill;

        /// <summary>
        /// The field initializer runs when the object is constructed, not in Init, so a reused food
        /// keeps its angle.
        /// </summary>
        public float rdmAngle = Random.Range(0f, 360f);

        public float speed, speedLimit, beattracterDelta;

        public int beattracterId;

        public bool alreadySleep;

        public void SetSpeed(float speed) => this.speed = speed;

        public void SwimNodes(List<Vector3> nodes)
        {
        }

        public int CalculScore(bool isCharacter, bool isEat)
        {
            var score = SnakeConfig.FoodScore.Get(fid);
            // Example: a base score of 3 eaten by the character with botMultiply5 set gives 15.
            return isCharacter && SnakeGame.Ins.character.botMultiply5 ? score * Multiply5Mul : score;
        }

        public void OnFixedUpdate()
        {
            if (isStopUpdate)
                return;
            // Advances one full 2π cycle every RenderFood.scaleTime seconds. A scaleTime of 2
            // gives π per second.
            breathRandom += Time.deltaTime * 2f * Mathf.PI / RenderFood.scaleTime;
        }
    }
}
