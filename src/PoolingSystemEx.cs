/*
 * Keeps reusable copies of one prefab component so they are not created and destroyed repeatedly.
 * The constructor creates inactive copies up front and puts them in the available list. GetElement
 * moves a copy to the in-use list and activates it, creating a new copy when none are free.
 * ReleaseElement deactivates the copy and puts it back in the available list. Copies are placed at
 * a distant position and named from the prefab name plus a running counter.
 */
using UnityEngine;
using System.Collections.Generic;

public class PoolingSystemEx<T> where T : MonoBehaviour {

    static Vector3 outOfTheWay = new Vector3(20000, 20000, 20000);
    T original;
    List<T> availableList = new List<T>();
    List<T> inUseList = new List<T>();

    Transform parent;
    /// <summary>
    /// Running suffix for copy names that is never decremented, so names stay distinct: three
    /// copies made up front get 0, 1 and 2, and the next one created gets 3.
    /// </summary>
    int count = 0;
    bool isGameObject = false;
	// Use this for initialization
	public PoolingSystemEx (T prefab, int initialSize, Transform parent = null) {
        original = prefab;
        this.parent = parent;
        if (typeof(T) == typeof(GameObject)) {
            isGameObject = true;
        }
        T element = null;
        for (int i = 0; i < initialSize; i++)
        {
            element = Object.Instantiate(original, outOfTheWay, Quaternion.identity) as T;
            element.gameObject.SetActive(false);
            element.transform.parent = parent;
            element.name = original.name + (count++).ToString();
            availableList.Add(element);
        }
    }

    public void CleanUp() {
        // Only shrinks the lists' capacity to their current counts; no copies are destroyed or
        // moved.
        inUseList.TrimExcess();
        availableList.TrimExcess();
    }

    /// <summary>
    /// Property that returns the number of elements created by the pool that are "in Use"
    /// </summary>
    public int InUse {
        get { return inUseList.Count; }
    }

    /// <summary>
    /// Property that returns the number of elements created by the pool that are available
    /// </summary>
    public int Available {
        get { return availableList.Count; }
    }

    public void ReleaseElement(T element,bool SetOutOfTheWay = true) {
        if (SetOutOfTheWay)
        {
            element.transform.position = outOfTheWay;
        }
        element.gameObject.SetActive(false);
        inUseList.Remove(element);
        availableList.Add(element);
    }

    public T GetElement() {
        T element = null;
        if (availableList.Count == 0)
        {
            // The pool is empty, so it grows by one copy, which goes straight to the in-use list
            // and never passes through the available list.
            element = Object.Instantiate(original, outOfTheWay, Quaternion.identity) as T;
            element.gameObject.SetActive(false);
            element.name = original.name + (count++).ToString();
            element.transform.parent = parent;
            inUseList.Add(element);
        }
        else
        {
            // Reuses the first free copy, which keeps whatever position it had when it was
            // released.
            element = availableList[0];
            availableList.RemoveAt(0);
            inUseList.Add(element);
        }
        element.gameObject.SetActive(true);
        return element;
    }
}
