/*
 * Holds one world's name and gold price, set by MenuScene.
 */
using UnityEngine;

public class worldPrefabDataHolder : MonoBehaviour
{
		public int GoldPrice;
		public string Name;
}
