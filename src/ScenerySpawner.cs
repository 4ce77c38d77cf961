using UnityEngine;
using System.Collections.Generic;

public class ScenerySpawner : MonoBehaviour
{
    public SceneryType sceneryType;

    /// <summary>
    /// megspawnolt scenek
    /// </summary>
    private LinkedList<Scenery> spawnedSceneries = new LinkedList<Scenery>();
	

    /// <summary>
    /// hivjak a szenery gyarat h adjon ki egyet letehet a spawnernek elkerestekk a prefab spawnolt es nullal ter vissza ha sehol se talalt
    /// </summary>
    /// <returns></returns>
	public Scenery SpawnIn()
	{
        //kerjuk a prefabot
		Scenery prefab = SceneryRepository.Instance.GetSceneryPrefabForType(sceneryType);

		// Returns null when the repository has no prefab for this type.
		if(prefab != null)
		{
            //spawnoljuk ha van scenery prefab, majd adjuk neki szulot
            Scenery scenery = ObjectManager.Instance.Create(prefab, transform.position, transform.rotation) as Scenery;
		    scenery.transform.parent = transform;
            
			//majd a megspawnolt elemeket tartalmazo listahoz ujonnan spawnolt kollekcioelem i hozzaadjuk
            spawnedSceneries.AddLast(scenery);
            return scenery;
		}
        return null;
    }

    /// <summary>
    /// torli az elemeket ha a mienk (megvan amugyhis a ref az elemekre a spanwolt az enyem)
    /// </summary>
    public void Clear()
    {
        // Only active pieces are disposed, skipping ones already returned to the pool. The list is
        // cleared in every case.
        foreach (Scenery scenery in spawnedSceneries)
        {
            //ha van a gameobjectnek, es active a szenenek is akkor diszpozoljuk
            if (scenery.gameObject.activeInHierarchy)
            {
                ObjectManager.Instance.Dispose(scenery);
            }
        }

		//majd torljuk
        spawnedSceneries.Clear();
	}
	
}
