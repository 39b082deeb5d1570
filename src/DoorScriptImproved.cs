/*
 * Opens the door once the linked monitor has reported activated for openDelay physics steps, and
 * shuts it when the monitor drops. The ring texture doubles as the open or closed flag, so each
 * sound plays only once per change.
 */
using UnityEngine;

public class DoorScriptImproved : MonoBehaviour
{
    public int openDelay = 0;
	private int openTime;
	public GameObject monitor;
	
	private MonitorScript monitorScript;
	private bool hasopened=false;
	
	public Texture2D ringTex1;
	public Texture2D ringTex2;
	
	public GameObject ringA;
	public GameObject ringB;
	
	public AudioClip doorOpen;
	public AudioClip doorClose;

	// Use this for initialization
	void Start () {
	
		monitorScript = monitor.GetComponent<MonitorScript>();
		
		ringA = transform.Find("DoorPartA").Find("DoorRingA").gameObject;
		ringB = transform.Find("DoorPartB").Find("DoorRingB").gameObject;
		
	}
	
	// Update is called once per frame
	void FixedUpdate () {
	
		if(monitorScript.activated){
			openTime++;
			// openTime restarts at zero whenever the monitor deactivates, so the delay counts
			// consecutive active steps.
			if(openTime>=openDelay){
				animation.Play("open");
				hasopened=true;
				
				if(ringA.renderer.material.GetTexture("_MainTex")!=ringTex2){
            		audio.clip=doorOpen;
					audio.PlayOneShot(audio.clip);
					
					ringA.renderer.material.SetTexture("_MainTex",ringTex2);
					ringB.renderer.material.SetTexture("_MainTex",ringTex2);
					
				}
				
			}
		}
		else{
			
			openTime=0;
			
			// Until the door has opened once, it is held in its closed pose.
			if(!hasopened){
				animation.Play ("closed");
			}
			else{
				// Past 0.85 of the open clip, shut plays from its start. Below 0.8, shut is
				// started at normalizedTime 1, its end pose, unless it is already running.
				if(animation["open"].normalizedTime>0.85){
					animation.Play ("shut");


				}
				else if(animation["open"].normalizedTime<0.8 && !animation.IsPlaying("shut")){
					animation.Play ("shut");
					animation["shut"].normalizedTime=1;
				}
			}
			
 			if(ringA.renderer.material.GetTexture("_MainTex")!=ringTex1){
            	audio.clip=doorClose;			
				audio.PlayOneShot(audio.clip);
				
				ringA.renderer.material.SetTexture("_MainTex",ringTex1);
				ringB.renderer.material.SetTexture("_MainTex",ringTex1);
				
			}
			
			
		}
		
	}
}
