/*
 * Eases sliderValue toward a target at 4 units per second. SetSliderValue scales its input by
 * 0.77, so an input of 1 gives 0.77, reached from 0 in about 0.19 seconds.
 */
using UnityEngine;

public class UISpeedSlider : UISlider {

	private float oldValue;
	private float newValue;
	
	// Update is called once per frame
	void Update () {
		if (oldValue < newValue) {
			oldValue += Time.deltaTime * 4;
			if(oldValue>=newValue){
				oldValue = newValue;
			}
			this.sliderValue = oldValue;
		}
		if (oldValue > newValue) {
			oldValue -= Time.deltaTime * 4;
			if(oldValue<=newValue){
				oldValue = newValue;
			}
			this.sliderValue = oldValue;
		}
	}
	public void SetSliderValue(float aValue)
	{
		oldValue = this.sliderValue;
		newValue = aValue*0.77f;
	}
}
