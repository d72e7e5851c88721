using UnityEngine;

namespace SnakeWar
{
    /// <summary>
    /// Food and bottle sprites from ResSnake: candy from the face set in use (FoodFace), bottles by their
    /// place after BotMagnetic.
    /// </summary>
    public static class SnakeSkinUtils
    {
        private static bool IsBot(FoodId fid) => fid >= FoodId.BotMagnetic && fid <= FoodId.BotEnlarge;

        public static Sprite GetFoodSkin(FoodId fid)
        {
            ResSnake res = ResSnake.Ins;
            if (IsBot(fid))
            {
                return res.foodBots.Get(fid - FoodId.BotMagnetic);
            }
            return (res.FoodFace == 1 ? res.food2 : res.FoodFace == 2 ? res.food3 : res.food1).Get((int)fid);
        }

        public static Sprite GetMinBottle(FoodId fid) => IsBot(fid) ? ResSnake.Ins.foodBots.Get(fid - FoodId.BotMagnetic) : null;

        public static Sprite GetMinBottle(int set) => ResSnake.Ins.foodBots.Get(set);
    }

    public class SkinManager
    {
        public static readonly SkinManager Instance = new SkinManager();

        // A bottle sprite set other than 0 is drawn on every food.
        public int equipedSkinSet;
    }

    public class BreathyController
    {
        public static readonly BreathyController Instance = new BreathyController();

        // The scale breathing heads ease to; the owner's snake writes it.
        public Vector3 breathyScale = Vector3.one;
    }
}
