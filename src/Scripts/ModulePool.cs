using UnityEngine;
using System.Collections.Generic;
using System.Linq;


/*
	Manages the object pooling mechanism for all modules.
	*/

public class ModulePool : MonoBehaviour
{

	// reference to instance
	public static ModulePool instance;
	
	// list that holds all the modules that will be pooled
	List<Module> pool = new List<Module>();
	
	// Dictionaries used to map module name to index in pool
	[HideInInspector]
	public Dictionary<string,int> nameKeyDictionary = new Dictionary<string, int>();
	
	[HideInInspector]
	public Dictionary<string,int> nameKeyRemoved = new Dictionary<string, int>();
	
	// Called when the scene is loaded
	void Start () {
		
		if(instance) {
			print("Only one instance of the ModulePool script in a scene is allowed");
			return;
		}
			
		instance = this;
		
		// load in all modules so they can start being pooled
		loadAll();
	}
	
	void loadAll()
	{
		var modules = Resources.LoadAll("Modules", typeof(GameObject)).Select(val => {
			return (GameObject)val;	
		}).ToArray();
		
		// Loop through the module array
		for(int i = 0; i < modules.Length; i++){
			// Grab a reference to the module
			var module = Instantiate(modules[i], new Vector3(0, 200, i * 10), Quaternion.identity) as GameObject;
			
			// Strip out the (Clone)
			module.name = module.name.Replace("(Clone)", string.Empty);
				
			// Get module's script component (so we can deal with it in a sane way)	
			// Add the module into the pool and into the dictionary
			pool.Add(module.GetComponent<Module>());
			nameKeyDictionary.Add(module.name, pool.Count - 1);
			
		}
		
		GPULoader.instance.preloadArray = pool.Select(value => value.gameObject).ToArray();
		
		// Clean
		modules = null;
		
		Resources.UnloadUnusedAssets();
	}
	
	// Used to get the pool index of a module being used
	public static int indexInPool(string id)
	{
		if(instance.nameKeyDictionary.ContainsKey(id)) 
		{
			return instance.nameKeyDictionary[id];	
		}
		
		// Return -1 if module doe not exist	
		return -1;
	}
	
	public static Module getFromPool(int index) {
		
		// Grab the module
		Module result = instance.pool[index];
		
		// Do the module's ondestroy - for now lets try it like this will
		// probably be ruledif it causes stupid amounts of lag
		instance.pool[index].OnDestroy();
		
		// Add it to removed list
		instance.nameKeyRemoved.Add(result.name, index);
		instance.nameKeyDictionary[result.name] = -1;
		
		// Return the object
		return result;
	}
	
	// Returns a module to the pool after 1 second
	public static System.Collections.IEnumerator returnToPool(Module module) {
		
		yield return new WaitForSeconds (1);
		
		doReturnToPool(module);
	}
	
	public static void doReturnToPool(Module module)
	{
		module.transform.position = new Vector3(0, 200, instance.pool.Count * 10);
		module.gameObject.SetActive(false);
		
		if(indexInPool(module.name) == -1) 
		{
			// Get back index
			int index = instance.nameKeyRemoved[module.name];
			
			// Restore its values in the ModulePool
			instance.nameKeyDictionary[module.name] = index;
			instance.pool[index].transform.position = new Vector3(0, 200, instance.pool.Count * 10);
			instance.pool[index].gameObject.SetActive(false);
			
			// Remove the item from removed list
			instance.nameKeyRemoved.Remove(module.name);
		}
	}
	
	// Memory cleaning
	void OnDestroy(){
		pool = null;
		System.GC.Collect();
	}

}
