/*
 * Drives one enemy or hostage. SetEnemyModel loads its hit points and either starts its behaviour
 * at once or leaves it idle until HearSound wakes it. Shot tests per-type body and head boxes,
 * scaled by scaleRate and the model's scale. HitEnemy subtracts damage and reports kills to the
 * FightManager on the main camera. Coroutines cycle the enemy through running, firing and waiting
 * by moving its parent transform. A shared pause flag, set by StopAnimator or a kill, holds that
 * motion.
 */
using UnityEngine;
using System.Collections;

public class SoldierMove : MonoBehaviour {

	private Transform selfTran;
	private Animator anim;
	private float speed = 0.8f;
	private FightManager fightManager;
	private EnemyModel enemyModel;

	/// <summary>
	/// Scales only the hit boxes in Shot, not movement. It stays 4 until SetScaleRate is called.
	/// </summary>
	private int scaleRate = 4;    //缩放比

	private int maxHp = 100;    //最大血量
	private int hp = 100;		//当前血量
	/// <summary>
	/// show stays true until about two seconds after the latest hit, because each hit resets time
	/// to 2 and Update counts it down.
	/// </summary>
	private bool show;
	private float time;
	/// <summary>
	/// While true, the movement loops stand still and WaitToFire holds off. Timed waits between
	/// animation steps still run out.
	/// </summary>
	private bool pause;
	/// <summary>
	/// Set once behaviour has been started, by InitEnemyState or HearSound. It stops HearSound from
	/// starting coroutines again and gates GetHarm.
	/// </summary>
	private bool headSound;

	// Use this for initialization
	void Start () {
		// SetEnemyModel can run before Start and initialises first. The null check keeps Start
		// from repeating that work.
		if (selfTran == null) {
			InitSoldierMove ();
		}
	}

	private void InitSoldierMove(){
		selfTran = transform;
		anim = transform.GetComponent<Animator> ();
		// Every hit and kill report goes through this FightManager on the main camera.
		fightManager = Camera.main.GetComponent<FightManager> ();
	}

	//---------------------------------公开方法--------------------------------	
	/***
	 * 设置设置缩放比
	 ****/
	public void SetScaleRate(int _scaleRate){
		scaleRate = _scaleRate;
	}

	// Update is called once per frame
	void Update () {
		if (show) {
			if (time>0) {
				time -= Time.deltaTime;
			}
			if (time<0) {
				show = false;
			}
		}
	}

	/***
	 * 通过敌人模型设置对应的敌人
	 * @param em 模型
	 ***/
	public void SetEnemyModel(EnemyModel em){
		if (selfTran == null) {
			InitSoldierMove ();
		}

		enemyModel = em;

		// Hit points are reloaded from the model on every call, so assigning a new model restores
		// full health.
		maxHp = enemyModel.GetEnemy_hp ();
		hp = maxHp;

		// Only the exact string "true" leaves the enemy idle until HearSound. Any other value
		// starts its behaviour now.
		InitEnemyState (em.GetFirst ().Equals ("true") ? true : false);	//初始化状态
	}
		
	public EnemyModel GetEnemyModel(){
		return enemyModel;
	}

	public void Shot(int harm){
		// Once hp is 0 or below, shots are ignored, so later shots cannot report the kill again.
		if (hp>0) {
			Vector3 pos = selfTran.position;
			// Each test checks whether the world origin lies inside a box around the enemy. With k
			// = scaleRate * GetScale(), the box reaches a*k left and b*k right of pos.x, and c*k
			// below and d*k above pos.y. Example, type 1 with scaleRate 4 and scale 1: the body
			// hits when -0.76 < pos.x < 0.64 and -2.0 < pos.y < 2.6. The head box starts where the
			// body's top ends (pos.y + d*k <= 0), so a shot counts as body or head, never both.
			if (enemyModel.GetInstance_id() == 1) {
				//伤痕检测
				if (pos.x-0.16f*scaleRate*enemyModel.GetScale()<0 && pos.x + 0.19f*scaleRate*enemyModel.GetScale()>0 &&
					pos.y-0.65f*scaleRate*enemyModel.GetScale()<0 && pos.y+0.5f*scaleRate*enemyModel.GetScale()>0) {

					show = true;
					time = 2.0f;

					//显示伤害数值
					fightManager.IncTarget_num();
					fightManager.ShowDecHpAnim();
					HitEnemy(harm, 1);
				}

				//爆头检测
				if (pos.x-0.09f*scaleRate*enemyModel.GetScale()<0 && pos.x + 0.07f*scaleRate*enemyModel.GetScale()>0 &&
					pos.y+0.5f*scaleRate*enemyModel.GetScale()<=0 && pos.y + 0.74f*scaleRate*enemyModel.GetScale()>0) {

					show = true;
					time = 2.0f;

					fightManager.IncTarget_num();
					fightManager.ShowDecHpAnim();
					// A head hit doubles the damage and passes type 2, so a kill counts as a
					// headshot in HitEnemy.
					HitEnemy(harm*2, 2);
				}
			}

			if (enemyModel.GetInstance_id() == 2) {
				//伤痕检测
				if (pos.x-0.27f*scaleRate*enemyModel.GetScale()<0 && pos.x + 0.3f*scaleRate*enemyModel.GetScale()>0 &&
					pos.y-0.2f*scaleRate*enemyModel.GetScale()<0 && pos.y+0.04f*scaleRate*enemyModel.GetScale()>0) {

					show = true;
					time = 2.0f;

					//显示伤害数值
					fightManager.IncTarget_num();
					fightManager.ShowDecHpAnim();
					HitEnemy(harm, 1);
				}

				//爆头检测
				if (pos.x-0.07f*scaleRate*enemyModel.GetScale()<0 && pos.x + 0.12f*scaleRate*enemyModel.GetScale()>0 &&
					pos.y+0.04f*scaleRate*enemyModel.GetScale()<=0 && pos.y + 0.35f*scaleRate*enemyModel.GetScale()>0) {

					show = true;
					time = 2.0f;

					fightManager.IncTarget_num();
					fightManager.ShowDecHpAnim();
					HitEnemy(harm*2, 2);
				}
			}

			if (enemyModel.GetInstance_id() == 3) {
				//伤痕检测
				if (pos.x-0.13f*scaleRate*enemyModel.GetScale()<0 && pos.x + 0.22f*scaleRate*enemyModel.GetScale()>0 &&
					pos.y-0.6f*scaleRate*enemyModel.GetScale()<0 && pos.y+0.56f*scaleRate*enemyModel.GetScale()>0) {

					show = true;
					time = 2.0f;

					//显示伤害数值
					fightManager.IncTarget_num();
					fightManager.ShowDecHpAnim();
					HitEnemy(harm, 1);
				}

				//爆头检测
				if (pos.x-0.07f*scaleRate*enemyModel.GetScale()<0 && pos.x + 0.086f*scaleRate*enemyModel.GetScale()>0 &&
					pos.y+0.56f*scaleRate*enemyModel.GetScale()<=0 && pos.y + 0.8f*scaleRate*enemyModel.GetScale()>0) {

					show = true;
					time = 2.0f;

					fightManager.IncTarget_num();
					fightManager.ShowDecHpAnim();
					HitEnemy(harm*2, 2);
				}
			}

			if (enemyModel.GetInstance_id() == 4) {
				//伤痕检测
				if (pos.x-0.415f*scaleRate*enemyModel.GetScale()<0 && pos.x + 0.23f*scaleRate*enemyModel.GetScale()>0 &&
					pos.y-0.155f*scaleRate*enemyModel.GetScale()<0 && pos.y+0.027f*scaleRate*enemyModel.GetScale()>0) {

					show = true;
					time = 2.0f;

					//显示伤害数值
					fightManager.IncTarget_num();
					fightManager.ShowDecHpAnim();
					HitEnemy(harm, 1);
				}

				//爆头检测
				if (pos.x-0.3f*scaleRate*enemyModel.GetScale()<0 && pos.x + 0.1f*scaleRate*enemyModel.GetScale()>0 &&
					pos.y+0.027f*scaleRate*enemyModel.GetScale()<=0 && pos.y + 0.33f*scaleRate*enemyModel.GetScale()>0) {

					show = true;
					time = 2.0f;

					fightManager.IncTarget_num();
					fightManager.ShowDecHpAnim();
					HitEnemy(harm*2, 2);
				}
			}

			if (enemyModel.GetInstance_id() == 5) {
				//伤痕检测
				if (pos.x-0.16f*scaleRate*enemyModel.GetScale()<0 && pos.x + 0.17f*scaleRate*enemyModel.GetScale()>0 &&
					pos.y-0.66f*scaleRate*enemyModel.GetScale()<0 && pos.y+0.44f*scaleRate*enemyModel.GetScale()>0) {

					show = true;
					time = 2.0f;

					//显示伤害数值
					fightManager.IncTarget_num();
					fightManager.ShowDecHpAnim();
					HitEnemy(harm, 1);
				}

				//爆头检测
				if (pos.x-0.13f*scaleRate*enemyModel.GetScale()<0 && pos.x + 0.024f*scaleRate*enemyModel.GetScale()>0 &&
					pos.y+0.44f*scaleRate*enemyModel.GetScale()<=0 && pos.y + 0.68f*scaleRate*enemyModel.GetScale()>0) {

					show = true;
					time = 2.0f;

					fightManager.IncTarget_num();
					fightManager.ShowDecHpAnim();
					HitEnemy(harm*2, 2);
				}
			}

			if (enemyModel.GetInstance_id() == 6) {
				//伤痕检测
				if (pos.x-0.26f*scaleRate*enemyModel.GetScale()<0 && pos.x + 0.26f*scaleRate*enemyModel.GetScale()>0 &&
					pos.y-0.25f*scaleRate*enemyModel.GetScale()<0 && pos.y+0f*scaleRate*enemyModel.GetScale()>0) {

					show = true;
					time = 2.0f;

					//显示伤害数值
					fightManager.IncTarget_num();
					fightManager.ShowDecHpAnim();
					HitEnemy(harm, 1);
				}

				//爆头检测
				if (pos.x-0.22f*scaleRate*enemyModel.GetScale()<0 && pos.x + 0.11f*scaleRate*enemyModel.GetScale()>0 &&
					pos.y+0f*scaleRate*enemyModel.GetScale()<=0 && pos.y + 0.24f*scaleRate*enemyModel.GetScale()>0) {

					show = true;
					time = 2.0f;

					fightManager.IncTarget_num();
					fightManager.ShowDecHpAnim();
					HitEnemy(harm*2, 2);
				}
			}

			// Type 11 skips IncTarget_num and ShowDecHpAnim and hits with type 0. Its death
			// triggers neither HeadShot nor BodyShot but still reaches decObj.
			if (enemyModel.GetInstance_id() == 11) {
				//伤痕检测
				if (pos.x-0.2f*scaleRate*enemyModel.GetScale()<0 && pos.x + 0.075f*scaleRate*enemyModel.GetScale()>0 &&
					pos.y-0.06f*scaleRate*enemyModel.GetScale()<0 && pos.y+0.33f*scaleRate*enemyModel.GetScale()>0) {

					show = true;
					time = 2.0f;

					HitEnemy(harm, 0);
				}

				//爆头检测
				if (pos.x-0.131f*scaleRate*enemyModel.GetScale()<0 && pos.x - 0.005f*scaleRate*enemyModel.GetScale()>0 &&
					pos.y+0.33f*scaleRate*enemyModel.GetScale()<=0 && pos.y + 0.5f*scaleRate*enemyModel.GetScale()>0) {

					// Here both x bounds lie right of pos.x - 0.005k, so the head only counts when
					// 0.005k < pos.x < 0.131k.
					show = true;
					time = 2.0f;

					// Dealing maxHp takes hp from any positive value to 0 or below, so this hit
					// always kills.
					HitEnemy(maxHp, 0);
				}
			}
		}
	}

	/// <summary>
	/// Tool damage bypasses the hit boxes and the hp &gt; 0 check in Shot. It uses type 3, so a
	/// tool kill reports neither HeadShot nor BodyShot.
	/// </summary>
	public void ToolHitEnemy(int harm){
		Debug.Log ("ToolHitEnemy");
		HitEnemy (harm, 3);
	}

	private void HitEnemy(int harm,int type){
		// hp may go negative; only reaching 0 or below matters. Example: hp 30 and a head hit of
		// 50 leave -20 and report a headshot kill.
		hp -= harm;
		if (hp<=0) {
			if (type == 2) {
				fightManager.IncHead_num ();
				fightManager.HeadShot (selfTran.parent.position);
			}
				
			if (type == 1) {
				fightManager.BodyShot (selfTran.parent.position);
			}

			anim.SetBool ("dead", true);//播放死亡动画

			// A kill sets pause, which halts the movement loops and the next firing round of
			// WaitToFire.
			pause = true;

			// decObj receives the parent object, the one the coroutines move, along with the
			// model's next-enemy and tip values.
			fightManager.decObj (transform.parent.gameObject,enemyModel.GetNext_enemy(),enemyModel.GetTip());
		}
	}

	public void HearSound(){
		// The first call starts the same behaviour InitEnemyState would. Later calls, and enemies
		// already started, do nothing.
		if (!headSound) {
			//左右跑动类型
			if (enemyModel.GetInstance_id () == 1 || enemyModel.GetInstance_id () == 3 || enemyModel.GetInstance_id () == 5) {
				// The random 0 to 1 s delay makes runners woken together start at different times.
				StartCoroutine (WaitToRun (Random.Range (0f, 1f), enemyModel.GetAnim ()));
			}

			//原地射击类型
			if (enemyModel.GetInstance_id () == 2 || enemyModel.GetInstance_id () == 4 || enemyModel.GetInstance_id () == 6) {
				StartCoroutine (WaitToFire (enemyModel.GetAnim ()));
			}

			if (enemyModel.GetInstance_id () == 11) {
				StartCoroutine (HostageRun (Random.Range (0f, 1f), enemyModel.GetAnim ()));
			}

			headSound = true;
		}
	}

	private void InitEnemyState(bool first){
		// Types 1, 3 and 5 run side to side, 2, 4 and 6 fire in place, and 11 runs as a hostage.
		// Any other type gets no coroutine but is still marked started.
		if (!first) {
			//左右跑动类型
			if (enemyModel.GetInstance_id () == 1 || enemyModel.GetInstance_id () == 3 || enemyModel.GetInstance_id () == 5) {
				StartCoroutine (WaitToRun (Random.Range (0f, 1f), enemyModel.GetAnim ()));
			}

			//原地射击类型
			if (enemyModel.GetInstance_id () == 2 || enemyModel.GetInstance_id () == 4 || enemyModel.GetInstance_id () == 6) {
				StartCoroutine (WaitToFire (enemyModel.GetAnim ()));
			}

			if (enemyModel.GetInstance_id () == 11) {
				StartCoroutine (HostageRun (Random.Range (0f, 1f), enemyModel.GetAnim ()));
			}

			headSound = true;
		}
	}

	public int GetHarm(){

		// Only started enemies whose anim is not 1 deal damage. An enemy created with first "true"
		// returns 0 until HearSound runs.
		if (enemyModel.GetAnim () != 1 && headSound) {
			return enemyModel.GetEnemy_harm ();
		}

		return 0;
	}
		
	//---------------------------------私有方法--------------------------------

	/***
	 * 原地射击
	 ****/
	IEnumerator WaitToFire(int animId){
		// Only anim 2 fires in place. Any other value ends the coroutine at once, leaving the
		// enemy standing.
		if (animId == 2) {
			while (true) {
				// Holds fire while paused or dead, as the run loops do.
				while (pause) {
					yield return new WaitForSeconds (Time.deltaTime);
				}
				anim.SetBool ("fire_to_wait", false);
				anim.SetBool ("wait_to_fire", true);
				fightManager.EnemyFire (enemyModel.GetInstance_id ());
				// One cycle is 0.5 s in the fire pose plus a random 1 to 2 s rest, so shots come
				// every 1.5 to 2.5 s while unpaused.
				yield return new WaitForSeconds (0.5f);
				anim.SetBool ("wait_to_fire", false);
				anim.SetBool ("fire_to_wait", true);
				yield return new WaitForSeconds (Random.Range (1.0f, 2f));
			}
		}
	}

	IEnumerator WaitToRun(float time,int animId){
		yield return new WaitForSeconds (time);
		// Anim 2 starts the left-first loop and anim 3 the right-first loop. Other values leave
		// the runner idle.
		if (animId == 2) {
			StartCoroutine (RunLeft2 ());
		}

		if (animId == 3) {
			StartCoroutine (RunRight1 ());
		}
	}

	IEnumerator HostageRun(float time,int animId){
		yield return new WaitForSeconds (time);
		if (animId == 2) {
			StartCoroutine (HostageRunLeft());
		}

		if (animId == 3) {
			StartCoroutine (HostageRunRight());
		}
	}

	IEnumerator RunRight1(){

		anim.SetBool ("wait_to_left", false);
		anim.SetBool ("wait_to_right", true);

		// A leg covers 0.6 * scale at 0.8 * scale per second, so it lasts about 0.75 s of unpaused
		// time at any scale.
		float des = 0.6f * enemyModel.GetScale ();
		float startPoint = selfTran.parent.localPosition.x;


		while (true) {
			// While paused the loop keeps yielding without moving. Because startPoint is fixed,
			// the leg resumes where it stopped.
			if (!pause) {
				selfTran.parent.localPosition = new Vector3 (selfTran.parent.localPosition.x + Time.deltaTime * speed * enemyModel.GetScale (),
					selfTran.parent.localPosition.y, selfTran.parent.localPosition.z);
				if (selfTran.parent.localPosition.x - startPoint > des) {
					break;
				}
			}
			// Waiting Time.deltaTime seconds yields for roughly one frame.
			yield return new WaitForSeconds (Time.deltaTime);
		}
		anim.SetBool ("wait_to_right", false);
		anim.SetBool ("right_to_fire", true);
		fightManager.EnemyFire (enemyModel.GetInstance_id ());
		yield return new WaitForSeconds (Random.Range (1.0f, 2f));

		anim.SetBool ("right_to_fire", false);
		anim.SetBool ("fire_to_left", true);
		// Each leg ends by starting the next as a new coroutine, so RunRight1 and RunLeft1
		// alternate for as long as the component runs coroutines.
		StartCoroutine (RunLeft1 ());
	}

	IEnumerator RunLeft1(){
		float des = 0.6f * enemyModel.GetScale ();
		float startPoint = selfTran.parent.localPosition.x;

		while (true) {
			if (!pause) {
				selfTran.parent.localPosition = new Vector3 (selfTran.parent.localPosition.x - Time.deltaTime * speed * enemyModel.GetScale (),
					selfTran.parent.localPosition.y, selfTran.parent.localPosition.z);
				if (startPoint - selfTran.parent.localPosition.x > des) {
					break;
				}
			}
			yield return new WaitForSeconds (Time.deltaTime);
		}

		anim.SetBool ("fire_to_left", false);
		anim.SetBool ("left_to_wait", true);
		yield return new WaitForSeconds (1.0f);

		anim.SetBool ("left_to_wait", false);
		anim.SetBool ("wait_to_fire", true);
		fightManager.EnemyFire (enemyModel.GetInstance_id ());
		yield return new WaitForSeconds (1.0f);

		anim.SetBool ("fire_to_wait", true);
		anim.SetBool ("wait_to_fire", false);
		yield return new WaitForSeconds (1.0f);
		anim.SetBool ("fire_to_wait", false);


		StartCoroutine (RunRight1 ());
	}

	IEnumerator RunLeft2(){

		anim.SetBool ("wait_to_right", false);
		anim.SetBool ("wait_to_left", true);

		float des = 0.6f * enemyModel.GetScale ();
		float startPoint = selfTran.parent.localPosition.x;

		while (true) {
			if (!pause) {
				selfTran.parent.localPosition = new Vector3 (selfTran.parent.localPosition.x - Time.deltaTime * speed * enemyModel.GetScale (),
					selfTran.parent.localPosition.y, selfTran.parent.localPosition.z);
				if (startPoint - selfTran.parent.localPosition.x > des) {
					break;
				}
			}

			yield return new WaitForSeconds (Time.deltaTime);
		}
		anim.SetBool ("wait_to_left", false);
		anim.SetBool ("left_to_fire", true);
		fightManager.EnemyFire (enemyModel.GetInstance_id ());
		yield return new WaitForSeconds (Random.Range (1.0f, 2f));

		anim.SetBool ("left_to_fire", false);
		anim.SetBool ("fire_to_right", true);
		StartCoroutine (RunRight2 ());
	}

	IEnumerator RunRight2(){
		float des = 0.6f * enemyModel.GetScale ();
		float startPoint = selfTran.parent.localPosition.x;


		while (true) {
			if (!pause) {
				selfTran.parent.localPosition = new Vector3 (selfTran.parent.localPosition.x + Time.deltaTime * speed * enemyModel.GetScale (),
					selfTran.parent.localPosition.y, selfTran.parent.localPosition.z);
				if (selfTran.parent.localPosition.x - startPoint >= des) {
					break;
				}
			}
			yield return new WaitForSeconds (Time.deltaTime);
		}

		anim.SetBool ("fire_to_right", false);
		anim.SetBool ("right_to_wait", true);
		yield return new WaitForSeconds (1.0f);

		anim.SetBool ("right_to_wait", false);
		anim.SetBool ("wait_to_fire", true);
		fightManager.EnemyFire (enemyModel.GetInstance_id ());
		yield return new WaitForSeconds (1.0f);

		anim.SetBool ("fire_to_wait", true);
		anim.SetBool ("wait_to_fire", false);
		yield return new WaitForSeconds (1.0f);
		anim.SetBool ("fire_to_wait", false);

		StartCoroutine (RunLeft2 ());
	}

	IEnumerator HostageRunLeft(){
		// The hostage loop never calls EnemyFire. It rests 1 to 2 s after going left and 2 to 3 s
		// after going right.
		anim.SetBool ("right_to_wait", false);
		anim.SetBool ("wait_to_left", true);

		float des = 0.6f * enemyModel.GetScale ();
		float startPoint = selfTran.parent.localPosition.x;

		while (true) {
			if (!pause) {
				selfTran.parent.localPosition = new Vector3 (selfTran.parent.localPosition.x - Time.deltaTime * speed * enemyModel.GetScale (),
					selfTran.parent.localPosition.y, selfTran.parent.localPosition.z);
				if (startPoint - selfTran.parent.localPosition.x > des) {
					break;
				}
			}
			yield return new WaitForSeconds (Time.deltaTime);
		}
		anim.SetBool ("wait_to_left", false);
		anim.SetBool ("left_to_wait", true);
		yield return new WaitForSeconds (Random.Range (1.0f, 2f));

		StartCoroutine (HostageRunRight ());
	}

	IEnumerator HostageRunRight(){
		anim.SetBool ("left_to_wait", false);
		anim.SetBool ("wait_to_right", true);

		float des = 0.6f * enemyModel.GetScale ();
		float startPoint = selfTran.parent.localPosition.x;

		while (true) {
			if (!pause) {
				selfTran.parent.localPosition = new Vector3 (selfTran.parent.localPosition.x + Time.deltaTime * speed * enemyModel.GetScale (),
					selfTran.parent.localPosition.y, selfTran.parent.localPosition.z);
				if (selfTran.parent.localPosition.x - startPoint >= des) {
					break;
				}
			}
			yield return new WaitForSeconds (Time.deltaTime);
		}
		anim.SetBool ("wait_to_right", false);
		anim.SetBool ("right_to_wait", true);
		yield return new WaitForSeconds (Random.Range (2.0f, 3f));

		StartCoroutine (HostageRunLeft ());
	}



	public void StopAnimator ()
	{
		// Freezes the animation and, through pause, the movement and firing loops. WaitForSeconds
		// delays already running still elapse.
		pause = true;
		anim.enabled = false;
	}

	public void PlayAnimator ()
	{
		// Clearing pause lets the loops move again from their saved start points.
		pause = false;
		anim.enabled = true;
	}
}
