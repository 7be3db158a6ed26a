/*
 * Cycles a TMP text's color through a gradient once every 1/animateSpeed seconds of unscaled time.
 */
using UnityEngine;
using TMPro;
public class GradienTextAnimator : MonoBehaviour {
    public Gradient gradient;
	public float animateSpeed = 0;
	
    public TMP_Text text;
	
	private float animateAmt = 0f;

    // Update is called once per frame
    void Update() {
		text.color = gradient.Evaluate(animateAmt % 1f);
		animateAmt += Time.unscaledDeltaTime * animateSpeed;
    }
}
