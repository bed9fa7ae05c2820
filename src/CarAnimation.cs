/*
 * Plays the Animation clips CAM1 to CAM4 in random order, starting a new clip whenever none is
 * playing; Start sets cameraBg's panel alpha to 0.
 */
using UnityEngine;

public class CarAnimation : MonoBehaviour {
    public static CarAnimation carAnim;
    private Animation anim;
    public GameObject cameraBg;

    private int lastClip;

    // Use this for initialization
    void Start () {
        cameraBg.GetComponent<UIPanel>().alpha = 0;
        carAnim = this;
        anim = animation;
    }
	
	// Update is called once per frame
	void Update () {
        if (!anim.isPlaying)
        {
            CarAnimationPlay();
        }
    }

    public void CarAnimationPlay()
    {
        int ran;
        while (true)
        {
            // Integer Range yields 1 to 4. Rerolling until the pick differs from lastClip stops a
            // clip from repeating back to back; lastClip starts at 0, so the first pick can be any
            // clip.
            ran = UnityEngine.Random.Range(1, 5);
            if (ran != lastClip)
            {
                break;
            }
        }
        anim.Play(string.Format("CAM{0}", ran));
        lastClip = ran;
     
    }
}
