using UnityEngine;

public class testing_gameCnotroller : MonoBehaviour {
	private int level = 3;
	public static testing_gameCnotroller instance = null;
	void Awake()
	{
		// Only the first Awake stores itself in the static field; later ones log and are destroyed.
		if(instance == null)
		{ 
			instance = this;
			print ("instance");
		}
		else if(instance != this)
		{
			print ("deleted");
			Destroy (this.gameObject);
		}
		DontDestroyOnLoad (this.gameObject);
		
	}

	
	public void printThis(string name)
	{
		Debug.Log ("printThis" + name);
	}
}
