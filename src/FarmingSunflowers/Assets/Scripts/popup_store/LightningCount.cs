using UnityEngine;

public class LightningCount : MonoBehaviour {
	
	public CCText text;
	private int oldLightnings = 0;
	
	// Use this for initialization
	void Start () {
		text.Text = Utils.intToString(Configuration.lightnings());
		oldLightnings = Configuration.lightnings();
	}
	
	// Update is called once per frame
	void Update () {
		if(oldLightnings != Configuration.lightnings())
		{
			text.Text = Utils.intToString(Configuration.lightnings());
			oldLightnings = Configuration.lightnings();
		}
	} 
}
