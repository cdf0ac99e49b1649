/*
 * On Start, stores the object's world position shifted by (-16, 0, 16) in Ch_Vec_Offset and sets
 * Is_Offset_Set; Awake points RawMeshTransform at its own transform.
 */
using UnityEngine;

public class PlayerPrefabDataHolder : MonoBehaviour
{
		
		public Vector3 Ch_Vec_Offset;
		public bool Is_Offset_Set;

		public int GoldPrice;
		public string Name;
		public string billing_id = "none";

		public Transform RawMeshTransform;

		void Awake ()
		{
				RawMeshTransform = this.gameObject.transform;
		}

		void Start ()
		{

				Ch_Vec_Offset = gameObject.transform.position;


				Ch_Vec_Offset = Ch_Vec_Offset + new Vector3 (-16, 0, 16);

				Is_Offset_Set = true;

		}

}
