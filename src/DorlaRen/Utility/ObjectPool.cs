using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DorlaRen.Utility
{
    /// <summary>
    /// In Unity, a game object pool refers to a collection of pre-initialized game objects that can be reused
    /// instead of creating and destroying new game objects. This helps to optimize the game's performance and reduce
    /// the overhead of creating and destroying game objects. The pool can be created and managed using a script,
    /// and objects can be spawned or returned to the pool as needed. The pre-initialized game objects are typically
    /// created once and reused throughout the game's lifecycle, rather than creating and destroying new objects each
    /// time they are needed.
    /// </summary>
    public class ObjectPool : MonoBehaviour
    {
        [SerializeField] RectTransform.Axis Orientation;
        [Tooltip("Spacing between each Object")]
        public float ObjectSpacing = 0;
        [Tooltip("Extra Padding at the end of the Content. the Content instantiates new Objects out of view")]
        public int ExtraPadding;
        [Tooltip("the initial Object count to be pooled")]
        public int PoolBufferCount = 25;
        [Tooltip("the Amount of Objects shown for the visible section of Content")]
        public int SkipListAmount;         // 1: the Amount of Objects shown for the visible section of Content
        [Tooltip("Padding for the first entry, from the edge")]
        public float FirstEntryPadding = 0;
        private int entryCount = 0;             // 2: the amount of different pooling objects
        private float objectSize = 1;              // 3: the Height of the Object
        private Vector2 contentPosition;

        private Dictionary<int, GameObject> objectsAtIndices = new Dictionary<int, GameObject>();
        private Dictionary<int, GameObject> poolIncrease = new Dictionary<int, GameObject>();
        private Stack<GameObject> pool = new Stack<GameObject>();

        private RectTransform contentDisplay;
        private Vector3 currentContentDisplayPosition;
        private GameObject objectPrefab;

        private float offset;

        private bool initialDisplay = true;

        //Only used for Debugging
#if UNITY_EDITOR
        public int ObjectCount;                 // 5: the Amount of Objects that actually exist as GameObjects
#endif


        /// <summary>
        /// Sets the Offset for the ObjectPool
        /// </summary>
        /// <param name="Offset">the Offset</param>
        public void SetOffset(int Offset)
        {
            offset = Offset;
        }

        /// <summary>
        /// Sets up the Pooling for the ObjectPool
        /// </summary>
        /// <param name="entryCount">the amount of different pooling objects</param>
        /// <param name="poolObject">the prefab of the object to be pooled</param>
        /// <param name="content">the content holding the pooled objects</param>
        /// <param name="table">the data table of the scrollview</param>
        public void SetUpPooling(int entryCount, GameObject poolObject, RectTransform content, DataTable table = null, bool fitPrefabToContent = false)
        {
            objectPrefab = poolObject;
            objectsAtIndices = new Dictionary<int, GameObject>();
            contentDisplay = content;
            this.entryCount = entryCount;

            objectSize = Orientation == RectTransform.Axis.Vertical ?
                poolObject.GetComponent<RectTransform>().sizeDelta.y :
                poolObject.GetComponent<RectTransform>().sizeDelta.x;

            if (table != null)
                table.ScaleScrollTable(null, (objectSize + ObjectSpacing) * this.entryCount, Orientation, false, false);

            contentPosition = contentDisplay.localPosition;
            currentContentDisplayPosition = contentDisplay.localPosition;

            FillPool(objectPrefab, fitPrefabToContent);

            PoolObjects();
        }

        //Fills Pool with Object prefabs until defined Pool Buffer Count is reached / the total necessary objects are instantiated
        private void FillPool(GameObject poolObj, bool fitPrefabToContent = false)
        {
            GameObject pooledObject;
            var poolObjects = ExtraPadding + SkipListAmount + PoolBufferCount;

            for (int i = 0; i < poolObjects; i++)
            {
                pooledObject = GUIUtilities.SpawnGUI(poolObj, true, contentDisplay, null);
                if(fitPrefabToContent)
                {
                    var newSizeDelta = pooledObject.GetComponent<RectTransform>().sizeDelta;
                    newSizeDelta.x = contentDisplay.rect.width;
                    pooledObject.GetComponent<RectTransform>().sizeDelta = newSizeDelta;
                }
                pooledObject.SetActive(false);
                pool.Push(pooledObject);
            }
        }

        public Dictionary<int, GameObject> GetPoolObjectsForDisplay()
        {
            if(initialDisplay)
            {
                initialDisplay = false;
                return objectsAtIndices;
            }
            return poolIncrease;
        }

        /// <summary>
        /// this sets the object pool active
        /// </summary>
        public void CheckPooling()
        {
            poolIncrease.Clear();

            float deltaMove;
            if (Orientation == RectTransform.Axis.Vertical)
                deltaMove = (currentContentDisplayPosition.y - contentDisplay.localPosition.y) / (objectSize + ObjectSpacing) * -1;
            else
                deltaMove = (currentContentDisplayPosition.x - contentDisplay.localPosition.x) / (objectSize + ObjectSpacing);

            if (deltaMove >= 1 || deltaMove <= -1)
            {
                currentContentDisplayPosition = contentDisplay.localPosition;
                offset += deltaMove;
                PoolObjects();
            }

        }

        /// <summary>
        /// this checks if pooling is active and gives feedback if its successful
        /// </summary>
        public bool CheckPooling(bool giveFeedback)
        {
            poolIncrease.Clear();

            float deltaMove;
            if (Orientation == RectTransform.Axis.Vertical)
                deltaMove = (currentContentDisplayPosition.y - contentDisplay.localPosition.y) / (objectSize + ObjectSpacing) * -1;
            else
                deltaMove = (currentContentDisplayPosition.x - contentDisplay.localPosition.x) / (objectSize + ObjectSpacing);

            if (deltaMove >= 1 || deltaMove <= -1)
            {
                currentContentDisplayPosition = contentDisplay.localPosition;
                offset += deltaMove;
                PoolObjects();
                return true;
            }
            return false;
        }

        //Faster Pooling method
        private void PoolObjects()
        {
#if UNITY_EDITOR
            ObjectCount = 0;
#endif//UNITY_EDITOR

            GameObject pooledObject;
            RectTransform rectTemp;

            for (int i = 0; i < entryCount; i++)
            {
                if (i < offset - ExtraPadding || i > offset + SkipListAmount + ExtraPadding)
                {
                    if (objectsAtIndices.ContainsKey(i))
                    {
                        pool.Push(objectsAtIndices[i]);
                        objectsAtIndices[i].gameObject.SetActive(false);
                        objectsAtIndices.Remove(i);
                    }
                }
                else
                {
                    if (!objectsAtIndices.ContainsKey(i))
                    {
                        if (pool.Count == 0)
                        {
                            pooledObject = GUIUtilities.SpawnGUI(objectPrefab, true, contentDisplay, null);
                            pooledObject.SetActive(false);
                            pool.Push(pooledObject);

                        }
                        rectTemp = pool.Pop().GetComponent<RectTransform>();

                        rectTemp.localPosition = Orientation == RectTransform.Axis.Vertical ?
                            new Vector2(0, GetObjPosition(i, objectSize, ObjectSpacing) + FirstEntryPadding) :
                            new Vector2(GetObjPositionInverted(i, objectSize, ObjectSpacing) + FirstEntryPadding, 0);

                        rectTemp.gameObject.SetActive(true);
                        objectsAtIndices.Add(i, rectTemp.gameObject);
                        poolIncrease.Add(i, rectTemp.gameObject);
                    }

#if UNITY_EDITOR
                    ObjectCount++;
#endif//UNITY_EDITOR

                }
            }
        }

        private float GetObjPosition(int ObjectIndex, float ObjectSize, float ObjectSpacing)
        {
            return -(ObjectSize + ObjectSpacing) * ObjectIndex;
        }

        private float GetObjPositionInverted(int ObjectIndex, float ObjectSize, float ObjectSpacing)
        {
            return 0 + ObjectSize / 2 + (ObjectSize + ObjectSpacing) * ObjectIndex;
        }

        public void ResetObjectPool()
        {
            if(contentDisplay != null)
            {
                contentDisplay.localPosition = contentPosition;
            }
            
            offset = 0;
            foreach(var item in objectsAtIndices)
            {
                Pool.Destroy(item.Value);
            }
            foreach(var item in pool)
            {
                Pool.Destroy(item);
            }
            objectsAtIndices.Clear();
            poolIncrease.Clear();
            pool.Clear();
            initialDisplay = true;
            entryCount = 0;
            objectSize = 0;
        }
    }
}
