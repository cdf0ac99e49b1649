// The hero prefabs the game loads as Resources "GameHeros" + path (CharacterSelection's list is a part of
// NGUI_CharacterItemS's): blank placeholders,
// a root whose child model holds PlayerPrefabDataHolder and a Renderer.
using System.Linq;
using UnityEngine;

public static class Heroes
{
	public const int PlaceholderPrice = 1000;

	public static void Register()
	{
		foreach (string path in NGUI_CharacterItemS.chracterArrayList_Path.Concat(NGUI_CharacterItemS.Lotto_ChArrayList_Path).Distinct())
		{
			string name = path.Substring(path.LastIndexOf('/') + 1);
			GameObject root = EngineHost.NewPrefab(name);
			GameObject model = SceneKit.Obj("model", root.transform);
			model.transform.localRotation = Quaternion.Euler(-90f, 0f, 0f);   // as the models come from the modeller: forward is up, the jump's way
			PlayerPrefabDataHolder data = model.AddComponent<PlayerPrefabDataHolder>();
			data.Name = name;
			data.GoldPrice = path == GameDataManager.FREE_CHARACTER ? 0 : PlaceholderPrice;
			data.billing_id = name;
			model.AddComponent<Renderer>();
			EngineHost.RegisterPrefab("GameHeros" + path, root);
		}
	}
}
