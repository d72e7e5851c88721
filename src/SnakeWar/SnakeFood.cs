using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

namespace SnakeWar
{
    /// <summary>
    /// Pooled food item. Each region owns its own pool, and an item is recycled through Init and
    /// OnTimeout rather than destroyed.
    /// </summary>
    public class SnakeFood : SnakeEntity, IObjPool
    {
        /// <summary>
        /// Counts every render created by OnSpawn, so each food's object name and sorting order are
        /// unique.
        /// </summary>
        public static int Index;

        public RenderFood render;

        public FoodType foodType = FoodType.COMMON;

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

        /// <summary>
        /// Takes an item from the region's pool and resets all per-use state. Every field is
        /// rewritten, because a reused item still holds the values from its last use.
        /// </summary>
        public SnakeFood Init(SnakeRegion region, FoodId fid, FoodType foodType, Vector3 position, bool isDieBreath = false, int dieObj = 0, float dieScale = 1f)
        {
            // Captured before the pool is created, so OnSpawn runs here only on the call that
            // creates this region's pool.
            var isObjNew = region.snakeFoodPool == null;
            if (region.snakeFoodPool == null)
            {
                region.snakeFoodPool = new SimplePool<SnakeFood>();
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

            food.timerScaleBreath = StrongRef<float>.Create(0f);

            food.size = 1f;

            // Restores the eat radius in case an earlier use changed it.
            food.eatRadiusFixValue = food.eatRadius;

            food.timeFlush = food.time;

            food.render.Init(fid, foodType, dieObj, dieScale, region.terrainId);

            // Resets the shadow and sprite root before OnFoodBuild, so a reused item does not keep
            // a BOX or NEW look. OnFoodBuild then applies the final look.
            food.render.DisableFoodShadow();

            food.render.SwitchSpriteRoot(0);

            food.render.Show();

            food.OnFoodBuild();

            return food;
        }

        /// <summary>
        /// Death-breath food keeps the type passed to Init. All other food re-reads its type from
        /// FoodEatCtrl, which overrides that argument.
        /// </summary>
        public void OnFoodBuild()
        {
            if (isDieBreath)
            {
                return;
            }
            foodType = FoodEatCtrl.Ins.GetFoodType(fid);
            render.DisableFoodShadow();
            render.SwitchSpriteRoot(0);
            switch (foodType)
            {
                case FoodType.LUCKY:
                    break;
                case FoodType.GOLD:
                    break;
                case FoodType.BOX:
                    // Metal box type 2 and above uses sprite root 1 with a shadow. Lower types
                    // fall back to the plain root.
                    if (FoodEatCtrl.Ins.GetMetalBoxType(fid) >= 2)
                    {
                        render.SwitchSpriteRoot(1);
                        render.EnableFoodShadow();
                    }
                    else
                    {
                        render.SwitchSpriteRoot(0);
                        render.DisableFoodShadow();
                    }
                    break;
                case FoodType.NEW:
                    render.SwitchSpriteRoot(2);
                    break;
                case FoodType.COMMON:
                    break;
                case FoodType.COMPENSATION:
                    break;
                default:
                    // A FoodType added without a case here throws when the food is built.
                    throw new ArgumentOutOfRangeException();
            }
        }

        public void OnShowHide(bool isVisible)
        {
            if (isVisible)
            {
                render.Show();
            }
            else
            {
                render.Hide();
                // Scale is reset on hide so the next show does not start from the last scale.
                render.root.localScale = Vector3.one;
            }
        }

        public void OnDeSpawn()
        {
            if (!isStopUpdate)
                isStopUpdate = true;
        }

        public void OnSpawn()
        {
            // The prefab variant is chosen by the low-efficiency flag. Example: with Index 7 after
            // the increment, the name is food_7 and the sort order is 57.
            render = RenderFood.Create(
                GamePool.Ins.PopObject(
                    $"Assets/Res/Prefabs/FoodItem_{StrongRef<bool>.Get(SnakeGameEnvInfo.Ins.IsLowEff)}.prefab"), RenderMap.Ins);
            render.shadowTrans.SetParent(RenderMap.Ins.overFoodRoot);
            render.shadowTrans.SetAsFirstSibling();
            render.shadowTrans.localPosition = new Vector3(0f, 0f, 10f);
            Index++;
            render.root.name = $"food_{Index}";
            RenderSort = Index + 50;
            render.SetRenderSortingOrder(RenderSort);
        }

        /// <summary>
        /// Called each time a head reaches the food. Only the first call counts the food as eaten.
        /// </summary>
        public void OnBeEat(SnakeHead head, bool isCharacter)
        {
            // The auto-vacuum slowdown sits before the isBeEat guard, so it applies on every call,
            // including repeats.
            if (isCharacter && SnakeGameData.Ins.IsAutoVacuum)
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
            isBeEat = true;
            // Lifts the eaten item 10000 sorting orders so it draws above uneaten food.
            render.SetRenderSortingOrder(RenderSort + 10000);
            render.eatRoot.SetParent(RenderMap.Ins.overFoodRoot);
            if (isCharacter)
            {
                render.eatRoot.gameObject.SetActive(true);
                var networkTime = GameLogic.Ins.GetNetSyncTime();
                // A 200 ms death time, which matches the 0.2 s timeout started below.
                DieTime = networkTime + 200L;
                if (foodType == FoodType.COMPENSATION)
                {
                    // Breath gain by type: compensation 15, lucky 12, metal box 8, death-breath
                    // 0.5, everything else 1. Each value is clamped to 0..15.
                    head.DieBreathDelta = Mathf.Clamp(15f, 0, 15f);
                }
                else if (foodType == FoodType.LUCKY)
                {
                    head.DieBreathDelta = Mathf.Clamp(12f, 0, 15f);
                }
                else if (foodType == FoodType.BOX && FoodEatCtrl.Ins.GetMetalBoxType(fid) >= 2)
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
                GameTimer.Ins.StartTimer(0.2f, OnTimeout);
            }
            else
            {
                var networkTime = GameLogic.Ins.GetNetSyncTime();
                DieTime = networkTime + 200L;
                GameTimer.Ins.StartTimer(0.2f, OnTimeout);
            }

            if (isCharacter)
            {
                PlayFlyScore(this, head);
            }

            PlayFoodSound(foodType);
        }

        /// <summary>
        /// The isDead guard makes this run once per eat, even if several timers fire.
        /// </summary>
        public void OnTimeout()
        {
            if (isDead)
            {
                return;
            }
            isDead = true;
            entityMap.RemoveSnakeFromRegion(this);
            entityMap.mapFood.Remove(entityId);
            EntityReset();

            // 100000 is above the 30 threshold, so the item is despawned unless the check below
            // lowers it to 2.
            healthPoint = 100000L;
            if (isDieBreath)
            {
                // Death-breath food is always despawned and never respawns. When it belongs to the
                // scene head's die object, the player's death-breath is marked done.
                region.snakeFoodPool.DeSpawn(this);
                render.transform.localScale = Vector3.one;
                render.Hide();
                var mapInfoScene = GameLogic.Ins.MapInfoScene;
                if (mapInfoScene != null && mapInfoScene.head != null && mapInfoScene.head.dieObjId == dieObj)
                {
                    GameLogic.Ins.isPlayerFoodDieBreathDone = true;
                    return;
                }
            }
            render.Hide();
            if (isDieBreath)
            {
                return;
            }
            if (SnakeAIManager.Ins.IsCharacterInSnake(this))
            {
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
            // The key is removed before the region spawns a replacement with the same id, type and
            // position.
            region.RemoveFoodFromRegionKey(this);
            region.NewFoodFromPool(fid, foodType, position, isDieBreath, dieObj);
        }

        /// <summary>
        /// Only the main head's eats show a fly-score, and the same food id never triggers it twice
        /// in a row.
        /// </summary>
        private static void PlayFlyScore(SnakeFood food, SnakeHead head)
        {
            if (GameLogic.Ins.ScoreEffect == null)
            {
                return;
            }
            var foodId = food.fid;
            if (head.entityId == GameLogic.Ins.mainHeadId && foodId != lastFlyScore)
            {
                lastFlyScore = foodId;
                // After a flush the last time is zeroed, so the next eat passes the 100 ms check.
                if (tmpDieScore == 0)
                {
                    lastDieScoreTime = 0L;
                }
                // Plays when more than 100 ms have passed, or when the accumulated die scale
                // reaches 2. Otherwise the scale keeps accumulating.
                tmpDieScore += food.dieScale.ToInt();
                var networkTime = GameLogic.Ins.GetNetSyncTime();
                if (Camera.main != null && (networkTime - lastDieScoreTime > 100L || tmpDieScore >= 2))
                {
                    tmpDieScore = 0;
                    lastDieScoreTime = networkTime;
                    var ts = Camera.main.WorldToScreenPoint(food.position);
                    // Maps the screen position to a 1600x900 reference. Example: x 540 on a
                    // 1080-wide screen becomes 800.
                    var pos2 = new Vector2(ts.x / SnakeEngine.Ins.ScreenWidth * 1600f, 900f * (ts.y / SnakeEngine.Ins.ScreenHeigth));
                    GameLogic.Ins.ScoreEffect.PlayFlyScore(pos2);
                }
            }
        }

        /// <summary>
        /// Only for an authorised, non-phantom client. All food types share one 100 ms throttle, so
        /// at most one eat sound plays per 100 ms.
        /// </summary>
        private static void PlayFoodSound(FoodType ft)
        {
            if (!GameLogic.Ins.IsAuth || GameLogic.Ins.IsPhantom)
            {
                return;
            }
            var num = GameLogic.Ins.GetNetSyncTime();
            if (num - lastAudioCandy < 100L)
            {
                return;
            }
            lastAudioCandy = num;

            Define.IGameSound sound = Platform.Ins.GetSoundMgr();

            switch (ft)
            {
                case FoodType.BOX:
                    sound.PlayPlaySFX("EaZZZ");
                    break;
                case FoodType.LUCKY:
                    sound.PlayPlaySFX("ea_coin_lucky");
                    break;
                case FoodType.NEW:
                    sound.PlayPlaySFX("ea_coin_big");
                    break;
                default:
                    sound.PlayPlaySFX("ea_coin");
                    break;
            }

        }
    }
}
