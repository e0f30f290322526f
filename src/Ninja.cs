/*
 * Drives a player figure's animation, effects and sound in response to landings and trigger hits,
 * and reports failure or success to the game manager. SetCharacter must run first, because it
 * caches the Animation states in enumeration order: Ready plays index 0, jumps play index 1 and
 * SuccessGame plays index 2. When the rope creator's CheckDestroy returns true for the touched
 * block's index, an otherwise fatal obstacle is passed with a jump. Only one combo effect is held
 * at a time, and it is returned to the EffectManager on landing, failure or success.
 */
using UnityEngine;
using System.Collections.Generic;

public class Ninja : MonoBehaviour {
	public int ninjaID;

	private Character  character = null;
	private GameObject comboEffect = null;

	/// <summary>
	/// Set when the jump clip starts and cleared by JumpEnd; while it is set, OnEnable replays the
	/// current clip so a re-enabled object resumes the jump.
	/// </summary>
	private bool jump = false;

	// Use this for initialization
	void Start () { }

	// Update is called once per frame
	void Update () { }

	/// <summary>
	/// Needs at least three states for Ready, the jumps and SuccessGame to index into; a second
	/// SetCharacter call appends again but leaves indexes 0 to 2 unchanged.
	/// </summary>
	private List<AnimationState> animList = new List<AnimationState>();

	void OnEnable(){
		if (jump) {
			GetComponent<Animation>().Play();
		}
	}

	public void SetCharacter(Character character){
		this.character = character;
		foreach(AnimationState animState in GetComponent<Animation>()){
			animList.Add(animState);
		}
		Ready();
	}

	public void Ready(){
		GetComponent<Animation>().Stop();
		// Precondition: SetCharacter has filled animList, or this index throws.
		GetComponent<Animation>().clip = animList[0].clip;
		GetComponent<Animation>().Play();
		Debug.Log("Ready");
	}

	public void SuccessLanding(GameObject other,GameObject collider){
		// The combo is reset on every landing, before the outcome is known.
		MonoBehaviourSingleton<ScoreManager>.instance.ResetCombo();
		bool runAni = false;
		bool invincibility = MonoBehaviourSingleton<RopeCreator>.instance.CheckDestroy(other.GetComponent<CylinderInfo>().GetBlockIdx);
		// When CheckDestroy is true, both the fail and landing branches are skipped and only the
		// jump clip plays.
		if (!invincibility) {
			if (collider.tag == "ObstacleFail") {
				MonoBehaviourSingleton<GameManager>.instance.GameEndFail();
				GameObject die = MonoBehaviourSingleton<EffectManager>.instance.GetEffect(EffectManager.EffectType.Die);
				Vector3 dir = character.transform.position;
				// The die effect sits 0.2 below the character, so a character at y 1.0 puts it at
				// 0.8.
				dir.y -= 0.2f;
				die.transform.position = dir;
				die.GetComponent<Effect>().StartPlay(true);
				if (comboEffect != null) {
					MonoBehaviourSingleton<EffectManager>.instance.ReturnEffect(comboEffect);
					comboEffect = null;
				}
				MonoBehaviourSingleton<SoundManager>.instance.PlayerSND(SoundManager.EffectSoundType.gamefail);
			} else {
				MonoBehaviourSingleton<RopeCreator>.instance.SuccessLanding(other.gameObject.GetComponent<CylinderInfo>().GetBlockIdx,other.gameObject.transform.position);
				
				GameObject effect = MonoBehaviourSingleton<EffectManager>.instance.GetEffect(EffectManager.EffectType.Landing);
				Vector3 dir = other.transform.position;
				dir.y += 0.2f;
				// The effect sits 0.2 above the block, on the character's depth, and is parented
				// to the rope creator so it moves with that object.
				dir.z = character.transform.position.z;
				effect.transform.parent = MonoBehaviourSingleton<RopeCreator>.instance.gameObject.transform;
				effect.transform.position = dir;
				effect.GetComponent<Effect>().StartPlay(true);
				if (comboEffect != null) {
					MonoBehaviourSingleton<EffectManager>.instance.ReturnEffect(comboEffect);
					comboEffect = null;
				}
				MonoBehaviourSingleton<SoundManager>.instance.PlayerSND(SoundManager.EffectSoundType.landing);
				runAni = true;
			}
		} else {
			runAni = true;
		}
		if (runAni) {
			jump = true;
			GetComponent<Animation>().Stop();
			// Rewinding restarts the jump clip from its start even if it is already playing.
			animList[1].time = 0f;
			GetComponent<Animation>().clip = animList[1].clip;
			GetComponent<Animation>().Play();
		}
	}

	public void SuccessGame(){
		GetComponent<Animation>().Stop();
		GetComponent<Animation>().clip = animList[2].clip;
		GetComponent<Animation>().Play();
		if (comboEffect != null) {
			MonoBehaviourSingleton<EffectManager>.instance.ReturnEffect(comboEffect);
			comboEffect = null;
		}
		MonoBehaviourSingleton<SoundManager>.instance.PlayerSND(SoundManager.EffectSoundType.gamesuccess);
	}

	void OnTriggerEnter(Collider other){
		if(other.gameObject.tag == "ObstacleNormal"){
			return;	
		} else if(other.gameObject.tag=="ObstacleFail"){
			// A fail obstacle only counts when its position is below the ninja's.
			if(other.gameObject.transform.position.y < transform.position.y){
				// Fail obstacles without CylinderInfo are ignored.
				if (other.gameObject.GetComponent<CylinderInfo>()) {
					if (!MonoBehaviourSingleton<RopeCreator>.instance.CheckDestroy(other.gameObject.GetComponent<CylinderInfo>().GetBlockIdx)) {
						MonoBehaviourSingleton<GameManager>.instance.GameEndFail();
						GameObject die = MonoBehaviourSingleton<EffectManager>.instance.GetEffect(EffectManager.EffectType.Die);
						Vector3 dir = character.transform.position;
						dir.y -= 0.2f;
						die.transform.position = dir;
						die.GetComponent<Effect>().StartPlay(true);
						if (comboEffect != null) {
							MonoBehaviourSingleton<EffectManager>.instance.ReturnEffect(comboEffect);
							comboEffect = null;
						}
					} else {
						character.OnJump();
						jump = true;
						GetComponent<Animation>().Stop();
						// Unlike SuccessLanding, the clip time is not rewound here.
						GetComponent<Animation>().clip = animList[1].clip;
						GetComponent<Animation>().Play();
					}
				}
			}
		} else if(other.gameObject.tag=="ObstacleFinish"){
			Debug.Log("Success");
			SuccessGame();
			MonoBehaviourSingleton<GameManager>.instance.GameEndSuccess();
		}
	}

	public void JumpEnd(){
		character.OnJumpEnd();
		jump = false;
	}

	public void SetComboEffect(){
		// The previous effect is returned before a new one is taken, so at most one is held; as a
		// child it follows the ninja.
		if (comboEffect!=null) {
			MonoBehaviourSingleton<EffectManager>.instance.ReturnEffect(comboEffect);
		}
		comboEffect = MonoBehaviourSingleton<EffectManager>.instance.GetEffect(EffectManager.EffectType.Combo);
		comboEffect.transform.parent = transform;
		comboEffect.transform.position = transform.position;

	}
}
