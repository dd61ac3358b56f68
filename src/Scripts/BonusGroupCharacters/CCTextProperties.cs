/*
 * Drives the alpha of a text object and its related colors together: the CCText color, the shadow
 * or outline color of each renderer material, and the optional vertical colorer's top and bottom
 * colors. Every alpha change goes through changeAlphaTo, which iTween calls by name on each
 * update. Callers either fade once with tweenAlphaTo or set the alpha directly with setAlphaTo.
 * They can instead start an endless fade in and out with startContinuousTweenInOutAlpha. While
 * that loop runs, the one-off calls are ignored until stopContinuousTweenInOutAlpha clears the
 * flag and stops the tweens.
 */
using UnityEngine;
using System.Collections;

public class CCTextProperties : MonoBehaviour {
	
	public CCTextVerticalColorer verticalColorer;
	public bool continuousTweeningAlpha = false;
	
	private CCText textField;
	
	private void Awake() {
		textField = this.gameObject.GetComponent<CCText>();
		// Applies the text's current alpha to the materials and colorer on startup, so they match
		// before any tween runs.
		changeAlphaTo(textField.Color.a);
	}
	
	private void changeAlphaTo(float alpha) {
		float value = alpha;
		
		// Clamps to the range 0 to 1; for example 1.2 becomes 1 and -0.1 becomes 0.
		if(alpha > 1) {
			value = 1;
		}
		if(alpha < 0) {
			value = 0;
		}
		
		string shaderColorParameter;
		Color color;
		foreach(Material mat in this.gameObject.renderer.materials) {
			
			// Each material gets only one of the two colors changed, with the shadow color taking
			// precedence. Materials with neither property are left alone.
			if(mat.HasProperty("_ShadowColor")) {
				color = mat.GetColor("_ShadowColor");
				shaderColorParameter = "_ShadowColor";
			}else if(mat.HasProperty("_OutlineColor")) {
				color = mat.GetColor("_OutlineColor");
				shaderColorParameter = "_OutlineColor";
			}else{
				continue;
			}
			
			color.a = value;
			mat.SetColor(shaderColorParameter, color);
		}
		
		if(verticalColorer != null) {
			color = verticalColorer.topColor;
			color.a = value;
			verticalColorer.topColor = color;
			
			color = verticalColorer.bottomColor;
			color.a = value;
			verticalColorer.bottomColor = color;
		}
		
		color = textField.Color;
		color.a = value;
		textField.Color = color;
	}
	
	
	public void startContinuousTweenInOutAlpha(float time) {
		continuousTweeningAlpha = true;
		startAlphaTweening(time);
	}
	
	public void startAlphaTweening(float time) {
		if(continuousTweeningAlpha) {
			float actualAlpha = textField.Color.a;
			float newAlpha = 0;
			
			// Alternates direction: a start of 0.3 fades to 1. When that tween completes, iTween
			// calls this method again with the same time, now starting at 1 and fading to 0. The
			// loop ends only when continuousTweeningAlpha is false at a completion.
			if(actualAlpha <= 0.5f) {
				newAlpha = 1;
			}
			
			// ignoretimescale keeps the fade running even while Time.timeScale is 0.
			iTween.ValueTo(this.gameObject, iTween.Hash(
							"ignoretimescale", true,
						  	"from", actualAlpha,
						  	"to", newAlpha,
						  	"time", time,
						  	"onupdatetarget", this.gameObject,
						  	"onupdate", "changeAlphaTo",
						  	"easetype", iTween.EaseType.linear,
						  	"oncomplete", "startAlphaTweening",
						  	"oncompletetarget", this.gameObject,
						  	"oncompleteparams", time
						  ));
		}else{
			return;
		}
	}
	
	public void tweenOnUpdateCallBack(float newValue) {
		changeAlphaTo(newValue);
	}
	
	public void stopContinuousTweenInOutAlpha() {
		continuousTweeningAlpha = false;
		iTween.Stop(this.gameObject);
	}
	
	public void tweenAlphaTo(float alpha, float time, float delay, string callbackFunction, GameObject callbackTarget, Hashtable param) {
		if(!continuousTweeningAlpha) {
			float actualAlpha = textField.Color.a;
			
			Hashtable tweenParams = new Hashtable();
			tweenParams.Add("ignoretimescale", true);
			tweenParams.Add("from", actualAlpha);
			tweenParams.Add("to", alpha);
			tweenParams.Add("time", time);
			tweenParams.Add("onupdatetarget", gameObject);
			tweenParams.Add("onupdate", "changeAlphaTo");
			tweenParams.Add("easetype", iTween.EaseType.linear);
			
			// The completion callback and its target are registered only when a callback name is
			// given, and param is passed only when it is non-null.
			if(callbackFunction != string.Empty) {
				tweenParams.Add("oncomplete", callbackFunction);
				tweenParams.Add("oncompletetarget", callbackTarget);
				if(param != null) {
					tweenParams.Add("oncompleteparams", param);
				}
			}
			
			// A non-zero delay waits in a coroutine rather than in iTween, so iTween.Stop during
			// the wait does not prevent the tween from starting afterwards.
			if(delay == 0) {
				iTween.ValueTo(gameObject, tweenParams);
			}else{
				StartCoroutine(CoroutineTweenAlphaTo(delay, tweenParams));
			}
		}else{
			return;
		}
	}
	
	private IEnumerator CoroutineTweenAlphaTo(float delay, Hashtable tweenParams) {
		yield return new WaitForSeconds(delay);
		iTween.ValueTo(gameObject, tweenParams);
	}
	
	public void tweenAlphaTo(float alpha, float time) {
		tweenAlphaTo(alpha, time, 0, string.Empty, null, null);
	}
	public void tweenAlphaTo(float alpha, float time, float delay) {
		tweenAlphaTo(alpha, time, delay, string.Empty, null, null);
	}
	
	public void setAlphaTo(float alpha) {
		if(!continuousTweeningAlpha) {
			changeAlphaTo(alpha);
		}else{
			return;
		}
	}
	
	/// <summary>
	/// Stops any tweens on this object, so none keep calling changeAlphaTo after the component is
	/// destroyed.
	/// </summary>
	private void OnDestroy() {
		iTween.Stop(this.gameObject);
	}
}
