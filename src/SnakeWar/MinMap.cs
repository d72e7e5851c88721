/*
 * Creates Image children to act as minimap markers and places each one by scaling its world
 * position. Clear destroys every marker still tracked.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace SnakeWar
{
    // Points on the minimap at world position x SnakeMap.MinMapPosMul from its centre.
    public class MinMap : MonoBehaviour
    {
        private readonly List<GameObject> points = new List<GameObject>();

        public GameObject AddPoint(Sprite sprite)
        {
            GameObject go = new GameObject("point", typeof(Image));
            go.GetComponent<Image>().sprite = sprite;
            go.transform.SetParent(transform, false);
            // Markers already destroyed elsewhere compare equal to null in Unity, so they are
            // dropped here before the new marker is added.
            points.RemoveAll(p => p == null);
            points.Add(go);
            return go;
        }

        public void SetPoint(GameObject point, Vector3 worldPos)
        {
            // The scaled position is local, so it is measured from this minimap's own transform.
            point.transform.localPosition = worldPos * SnakeMap.MinMapPosMul;
        }

        public void Clear()
        {
            // Destroy takes effect at the end of the frame, while the list is emptied at once.
            foreach (GameObject go in points) Destroy(go);
            points.Clear();
        }
    }
}
