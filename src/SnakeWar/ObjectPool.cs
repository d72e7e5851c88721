/*
 * Recycles objects first in, first out: Spawn reuses the oldest returned object or builds a new
 * one, calling OnSpawn either way, and DeSpawn calls OnDeSpawn before queuing.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace SnakeWar
{
    public class ObjectPool<T> where T : class, IObjPool, new()
    {
        private readonly LinkedList<T> objList = new LinkedList<T>();


        public T Spawn()
        {
            if (objList.First == null)
            {
                var t = new T();
                t.OnSpawn();
                return t;
            }

            var obj = objList.First.Value;
            obj.OnSpawn();
            objList.RemoveFirst();
            return obj;
        }

        public void DeSpawn(T obj)
        {
            // Null is ignored.
            if (obj == null)
                return;
            obj.OnDeSpawn();
            objList.AddLast(obj);
        }
    }

}
