/*
 * An empty MonoBehaviour: its constructor, Start and Update do nothing.
 */
using UnityEngine;


    public class UISuperGummyMenuList : MonoBehaviour
    {
        public UISuperGummyMenuList()
        {
        }

	void Start() 
	{
	}

	void Update() 
	{
        }
}
