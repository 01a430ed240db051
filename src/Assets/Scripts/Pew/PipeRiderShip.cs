/*
 * Moves the player's ship along a pipe path each frame: Update advances a distance parameter t by
 * base speed plus a decaying boost, asks the level whether the step from the old t to the new t
 * hits an item or lies in a zone, and adjusts speed, boost, timer and effects from the answer. The
 * ship is then placed at level.pointFromT(t), faced along the path and rolled by rot, which
 * calculateTurning builds up from swipe or keyboard input through the curves in turnRottaValues.
 * Start sets t from level.startT and registers the ship with the level, and reset restores t and
 * speeds. Once t reaches level.endT the level is marked complete, and later frames only coast the
 * ship forward.
 */
using UnityEngine;

public class PipeRiderShip : MonoBehaviour {
	public ParticleSystem speedZoneParticleSystem;
	public ParticleSystem slowZoneParticleSystem;
	/// <summary>
	/// Records whether the previous frame was inside a zone, so zoneEnterSpeed is taken only on the
	/// first frame of entry.
	/// </summary>
	private bool previouslyInZone;
	private float zoneEnterSpeed;
	
	public float initialBoost = 24;
	public float speedZoneSpeedEffect;
	public float speedZoneSpeedEffectMax;
	public float slowZoneSpeedEffect;
	public float slowZoneSpeedEffectMin;
	
	public float speed = 1.0f;
	public float acceleration = 2f;
	public float maxSpeed = 6.0f;
	public float maxBoostSpeed = 3;
	public float speedBoost = 5;
	public float speedBoostAcceleration = -20;
	public float keyBoardControlFactor;
	public GameObject onBoostFab;
	public GameObject onTimeFab;
	public PipeLevel level;
	public GameObject theShip;
	private Vector3 theShipInitEuler;
	private float theShipInitY;
	/// <summary>
	/// Base speed plus boost for the current frame; it scales turning and drives the flame
	/// animation.
	/// </summary>
	public float currentCombinedSpeed;
	/// <summary>
	/// Distance along the level path, advanced by currentCombinedSpeed per second.
	/// </summary>
	public float t;
	public Projectile QBProj;
	
	public bool virtualJoystick = true;
	
	public float maxExtremeTurningRotation = 60f;
	public float maxTurningRotation = 30f;
	public float turnDeacc = 5f;
	
	public AnimationCurve speedTurnAffection;
	public RotationValues turnRottaValues;
	public float maxRotSpeed ;
	public float currRotSpeed;
	/// <summary>
	/// Roll around the pipe axis in degrees, applied with transform.Rotate about forward after the
	/// ship is faced along the path.
	/// </summary>
	public float rot = 0f;
	public float turningRotationPower = 0f;
	/// <summary>
	/// Yaw tilt of the ship model, clamped to ±maxExtremeTurningRotation.
	/// </summary>
	private float turningRotation = 0f;
	public float treshHoldWhereYouTurn;
	
	private FovBooster fovBooster;
	
	public GameObject gassBak1;
	public Vector3 gassBakOffset = new Vector3(-0.04381338f, 0.02284408f, -3.827106f);
	
	public GameObject flamme;
	
	public float boostForwardValue = 2;
	public float timeExtendForwardValue = 2;
	
	uint tapHintsShown = 0;
	uint swipeHintsShown = 0;
	
	// Use this for initialization
	void Start () {
		PipeTimer.timeLeft = 30;
		PipeTimer.timeUsed = 0;
		theShipInitEuler = theShip.transform.eulerAngles;
		theShipInitY = theShip.transform.position.y;
		rot = 0;
		turningRotation = 0;
		t = level.startT;
		level.pipeRiderShip = this;
		speed = 1;
		speedBoost = 0;
		fovBooster = GetComponent<FovBooster>();
		slowZoneParticleSystem.enableEmission = false;
		speedZoneParticleSystem.enableEmission = false;
		resetControls();
		
		// Jitters the flame target every 0.07 seconds.
		InvokeRepeating("randomizeFlammeTarget", 0, 0.07f);
	}
	
	float calculateSpeedTurnAffectionForSpeed(float speed) {
		// Divides by the largest base speed plus the largest boost; with maxSpeed 6 and
		// maxBoostSpeed 3, a combined speed of 4.5 samples the curve at 0.5.
		float normSpeed = currentCombinedSpeed / (maxSpeed+maxBoostSpeed);
		return speedTurnAffection.Evaluate(normSpeed);
	}
	
	float doSwipeControl() {
		float result = 0;
		float forceDirection = PipeRiderInputControl.virtualJoystick();
		// Pushing past the threshold against the current spin zeroes it, so the new turn starts at
		// once instead of first cancelling the old one.
		if (forceDirection < -treshHoldWhereYouTurn && currRotSpeed > 0) {
			currRotSpeed = 0;
		} else if (forceDirection > treshHoldWhereYouTurn && currRotSpeed < 0) {
			currRotSpeed = 0;
		}
		
		if (PipeRiderInputControl.isVirtualJoystickActive()) {
			// currTurnT climbs at speedOfDoCurve per second within 0..1, and each frame's value
			// from turnDoCurve is added to currRotSpeed, so spin builds while the stick is held.
			turnRottaValues.currTurnT += Time.deltaTime * turnRottaValues.speedOfDoCurve;
			turnRottaValues.currTurnT = Mathf.Clamp(turnRottaValues.currTurnT, 0, 1);
		
			float affection = calculateSpeedTurnAffectionForSpeed(currentCombinedSpeed);
		
			currRotSpeed += turnRottaValues.turnDoCurve.Evaluate(turnRottaValues.currTurnT) * turnRottaValues.turnPower * forceDirection * affection;
			// The last spin is kept so that on release turnStopCurve can scale it down.
			turnRottaValues.turnPowerPeak = currRotSpeed;
		} else {
			// On release currTurnT counts down; once it reaches zero the spin stops, and parking
			// it at -0.1 keeps later idle frames in this stop case.
			turnRottaValues.currTurnT -= Time.deltaTime * turnRottaValues.speedOfStopCurve;
			
			if (turnRottaValues.currTurnT <= 0) {
				currRotSpeed = 0;
				turnRottaValues.currTurnT= -0.1f;
			} else {
				turnRottaValues.currTurnT = Mathf.Clamp(turnRottaValues.currTurnT, 0, 1);
				currRotSpeed = turnRottaValues.turnStopCurve.Evaluate(turnRottaValues.currTurnT) * turnRottaValues.turnPowerPeak;
			}
		}

	
		// Tilt pulls turningRotation toward ±maxTurningRotation in proportion to its distance from
		// that target; with target 30, current 10 and power 1, pushing positive gives deltaTime ×
		// -40.
		if (forceDirection > 0) {
			result = Time.deltaTime * (-maxTurningRotation-turningRotation) * turningRotationPower;
		} else if (forceDirection < 0) {
			result = Time.deltaTime * (maxTurningRotation-turningRotation) * turningRotationPower;
		}
		return result;
	}
	
	float doKeyboardControl() {
		float affection = calculateSpeedTurnAffectionForSpeed(currentCombinedSpeed);
		
		float result = 0;
		// Same scheme as swipe control, but with a fixed strength keyBoardControlFactor; pressing
		// one way first zeroes any spin the other way.
		if (PipeRiderInputControl.pressRight()) {
			if (currRotSpeed <= 0) {
				currRotSpeed = 0;
			}
			
			turnRottaValues.currTurnT += Time.deltaTime * turnRottaValues.speedOfDoCurve;
			turnRottaValues.currTurnT = Mathf.Clamp(turnRottaValues.currTurnT, 0, 1);
		
			currRotSpeed += turnRottaValues.turnDoCurve.Evaluate(turnRottaValues.currTurnT) * turnRottaValues.turnPower * keyBoardControlFactor * affection;
			turnRottaValues.turnPowerPeak = currRotSpeed;
		
			result = Time.deltaTime * (-maxTurningRotation-turningRotation) * turningRotationPower;
		} else if(PipeRiderInputControl.pressLeft()) {
			if (currRotSpeed >= 0) {
				currRotSpeed = 0;
			}
			turnRottaValues.currTurnT += Time.deltaTime * turnRottaValues.speedOfDoCurve;
			turnRottaValues.currTurnT = Mathf.Clamp(turnRottaValues.currTurnT, 0, 1);
		
			currRotSpeed -= turnRottaValues.turnDoCurve.Evaluate(turnRottaValues.currTurnT) * turnRottaValues.turnPower * keyBoardControlFactor * affection;
			turnRottaValues.turnPowerPeak = currRotSpeed;
		
			result = Time.deltaTime * (maxTurningRotation-turningRotation) * turningRotationPower;
		} else {
			turnRottaValues.currTurnT -= Time.deltaTime * turnRottaValues.speedOfStopCurve;
			
			if (turnRottaValues.currTurnT <= 0) {
				currRotSpeed = 0;
				turnRottaValues.currTurnT= -0.1f;
			} else {
				turnRottaValues.currTurnT = Mathf.Clamp(turnRottaValues.currTurnT, 0, 1);
				currRotSpeed = turnRottaValues.turnStopCurve.Evaluate(turnRottaValues.currTurnT) * turnRottaValues.turnPowerPeak;
			}
		}
		
		return result;
	}
	
	void calculateTurning() {
		float tilt = 0f;
		if (virtualJoystick) {
			tilt = doSwipeControl();
		} else {
			tilt = doKeyboardControl();
		}
		
		// Spin is capped at ±maxRotSpeed before being integrated into rot.
		currRotSpeed = Mathf.Clamp(currRotSpeed, -maxRotSpeed, maxRotSpeed);
		rot += currRotSpeed*Time.deltaTime;
		
		turningRotation += tilt*Time.deltaTime;
		// A constant decay of turnDeacc degrees per second pulls the tilt back toward zero.
		turningRotation += -turnDeacc*Time.deltaTime*Mathf.Sign(turningRotation);
		turningRotation = Mathf.Clamp(turningRotation, -maxExtremeTurningRotation, maxExtremeTurningRotation);
	}
	
	void spawnBoostParticles() {
		// The effect is spawned ahead of the ship along the path direction and parented to the
		// model so it travels with it.
		Vector3 position = theShip.transform.position + (transform.rotation * Vector3.forward * boostForwardValue);
		GameObject goBoost = Instantiate(onBoostFab, position, theShip.transform.rotation) as GameObject;
		goBoost.transform.parent = theShip.transform;
	}
	void spawnTimeExtendParticles() {
		Vector3 position = theShip.transform.position + (transform.rotation * Vector3.forward * timeExtendForwardValue);
		GameObject goTime = Instantiate(onTimeFab, position, theShip.transform.rotation) as GameObject;
		goTime.transform.parent = theShip.transform;
	}
	
	private float completeSpeedZ;
	
	bool brakeShake = false;
	bool iceShake = false;
	
	// Update is called once per frame
	void Update () {
		// After completion the ship leaves the path and coasts along world z. Its speed drops by
		// 0.8 per second down to zero, and the z part of its rotation shrinks by 5% each frame.
		if(PipeTimer.gameState==PipeTimer.GameState.LevelCompleted) {
			transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z + completeSpeedZ*Time.deltaTime);
			completeSpeedZ -= 0.8f*Time.deltaTime;
			completeSpeedZ = Mathf.Max(0, completeSpeedZ);
			transform.rotation = new Quaternion(transform.rotation.x, transform.rotation.y, transform.rotation.z*0.95f, transform.rotation.w);
			return;
		}
		
		if(PipeTimer.gameState == PipeTimer.GameState.Game)
		{
			if (PipeRiderInputControl.timeCheat()) {
				PipeTimer.moreTime(30);
			}
			
			if (PipeRiderInputControl.speedCheat()) {
				maxSpeed += 5;
				acceleration += 1;
			}
		
			if (virtualJoystick) {
				if (PipeRiderInputControl.tapFireVirtualJoystick()) {
					fire();
				}
			} else {
				if (PipeRiderInputControl.tapFire()) {
					fire();
				}
			}
			
			// With the default -20 per second, a full boost of 3 fades out in 0.15 seconds.
			speedBoost = speedBoost + speedBoostAcceleration * Time.deltaTime;
			speedBoost = Mathf.Clamp(speedBoost, 0, maxBoostSpeed);
			
			// Base speed rises by acceleration per second up to maxSpeed; item and zone bonuses
			// below can lift it above that for a frame.
			float tempSpeed = Mathf.Min(maxSpeed, speed+acceleration*Time.deltaTime);
			
			currentCombinedSpeed = tempSpeed + speedBoost;
			
			// tempT is only a candidate position. Ice and crystal hits, and icegas hits steeper
			// than 45 degrees, leave t unchanged that frame, so the ship halts at the obstacle.
			float tempT = t + currentCombinedSpeed * Time.deltaTime;
		
		
				
			float boost = fovBooster.getBoost();
		
			if (Camera.main != null) {
				Camera.main.fov = 65 + 1 * boost;
			}
			// Both zone emitters are switched off each frame and switched back on only while a
			// zone holds.
			speedZoneParticleSystem.enableEmission = false;
			slowZoneParticleSystem.enableEmission = false;
		
			int hitType;
			float pipeAngle;
			// The level checks the span from t to tempT at roll rot and reports a hit type and the
			// angle at which the pipe was met.
			if (level.hittingSomething(t, tempT, rot, out hitType, out pipeAngle)) {
				if (hitType == 0) {//ice
					AudioController.Play("icehit");
					// A hit at speed 6 leaves min(1, 2) = 1.
					tempSpeed = Mathf.Min(1, tempSpeed/3);
					acceleration = 2;
					speedBoost = 0;
					iceShake = true;
					turningRotation = 0;
					
					// The hint is shown at most twice, only on level 1 and only while level 2 is
					// still locked.
					if(tapHintsShown<2 && level.levelNumber==1 && PlayerPrefs.GetInt("Level2Unlocked")==0)
					{	
						++tapHintsShown;
						EventDispatcher.SendEvent ("GAMEPLAY_SHOWTAPHINT");
					}
				}
				else if (hitType == 1) { //turbo
					AudioController.Play("speed_pu");
					spawnBoostParticles();
					// initialBoost of 24 is well above the default maxBoostSpeed of 3, so the
					// clamp after the branches caps it there; the extra quarter of maxSpeed is
					// pulled back by the Min on the next frame.
					speedBoost += initialBoost;	
					tempSpeed += maxSpeed * 0.25f;
					fovBooster.playBoost();
					t = tempT;
				} else if (hitType==2) { //clock
					AudioController.Play("time_pu");
					PipeTimer.moreTime(5);
					t = tempT;
					spawnTimeExtendParticles();
				} else if (hitType == 3) { //icegas					
					// Only shallow contacts boost. At angle 5 the boost is 24 × 40/50 = 19.2
					// before the clamp, and the volume is 0.95.
					if (pipeAngle <= 45f) {
						AudioController.Play("icegas", 1-(pipeAngle/100f));
						Debug.Log ("IceGas " + pipeAngle);
						spawnBoostParticles();
						speedBoost += initialBoost * (45f-pipeAngle)/50f;
						tempSpeed += maxSpeed * 0.2f;
						t = tempT;
					}
				} else if (hitType == 4) {//kristal
					AudioController.Play("metallkrasj1");
					AudioController.Play("metallkrasj2");
					tempSpeed = Mathf.Min(0.5f, tempSpeed/3);
					acceleration = 2;
					speedBoost = 0;
					turningRotation = 0;
					iceShake = true;
				}
				if((hitType == 1 || hitType == 2) && PipeTimer.puHintsShown<1 && level.levelNumber==1 && PlayerPrefs.GetInt("Level2Unlocked")==0)
				{	
					++PipeTimer.puHintsShown;
					EventDispatcher.SendEvent ("GAMEPLAY_SHOWPOWERUPHINT");
				}
			} else {
				// Zones are checked only on frames without a hit.
				int zoneType;
				if (level.inZone(t, rot, out zoneType)) {
					if (!previouslyInZone) {
						zoneEnterSpeed = tempSpeed;
					}
					if (zoneType == 1) {
						tempSpeed += maxSpeed*0.1f;
						speedBoost += speedZoneSpeedEffect*Time.deltaTime;
						speedZoneParticleSystem.enableEmission = true;
						if(!AudioController.IsPlaying("speedZone")){
							AudioController.Play("speedZone");
						}
						brakeShake = false;
					}
					if (zoneType == 0) {
						// Slow zones lower speed gradually but never below slowZoneSpeedEffectMin.
						tempSpeed = Mathf.Max(tempSpeed-slowZoneSpeedEffect*Time.deltaTime, slowZoneSpeedEffectMin);
						speedBoost -= speedZoneSpeedEffect*Time.deltaTime;
						slowZoneParticleSystem.enableEmission = true;
						if(!AudioController.IsPlaying("brakeZone")) {
							AudioController.Play("brakeZone");
						}
						brakeShake = true;
					}
					previouslyInZone = true;
				} else {
					if(AudioController.IsPlaying("speedZone")) {
						AudioController.Stop("speedZone");
					}
					if(AudioController.IsPlaying("brakeZone")) {
						AudioController.Stop("brakeZone");
					}
					brakeShake = false;
					previouslyInZone = false;
				}
				t = tempT;
			}
			
			// Bonuses added above are clamped again to 0..maxBoostSpeed.
			speedBoost = Mathf.Clamp(speedBoost, 0, maxBoostSpeed);
			
			if (PipeTimer.timeLeft > 0) {
				speed = tempSpeed;
			} else {
				speedBoost = 0;
				// Once time is out, speed falls by about its own size each second and boost is
				// cut.
				speed = speed - speed*1*Time.deltaTime;
				if (speed < 0) {
					speed = 0;
				}
			}
		
		
			// At most one checkpoint per frame; the index check stops reading past the array.
			if ((level.checkPointIndex < level.checkPointsT.Length) && t >= level.checkPointsT[level.checkPointIndex]) {
				AudioController.Play("checkpoint");
				level.checkPointIndex++;
				PipeTimer.checkpoint();
			}
			if (t >= level.endT) {
				AudioController.PlayMusic("Theme");
				AudioController.Play ("checkpoint");
				PipeTimer.levelIsCompleted(level.levelNumber);
				if(level.levelNumber<5) {
					// Unlocks the next level up to level 5 under the key "Level" plus number plus
					// "Unlocked".
					PlayerPrefs.SetInt("Level"+(level.levelNumber+1)+"Unlocked", 1);
				}
				// Starts the completion coast at half the final speed.
				completeSpeedZ = speed/2;
				return;
			}
			
		} else if (PipeTimer.gameState == PipeTimer.GameState.CountDown) {
			flamme.SetActiveRecursively(true);
		} else if (PipeTimer.gameState == PipeTimer.GameState.TapToStart) {
			if (PipeRiderInputControl.tapAnywhere()) {
				// A tap starts a 3-second countdown.
				PipeTimer.setCountdown(3.0f);
			}
		}

	
		if (PipeTimer.gameState == PipeTimer.GameState.Game) {
			// The model's rotation is reset each frame, so the Rotate offsets below don't add up;
			// the bob is 0.02 units high.
			theShip.transform.localRotation = Quaternion.Euler(theShipInitEuler);
			theShip.transform.localPosition= new Vector3(theShip.transform.localPosition.x, theShipInitY + 0.02f * Mathf.Sin(Time.time * 1), theShip.transform.localPosition.z);
			calculateTurning();
					
			// Brake and ice shakes wobble harder; the ice shake ends once speed is above 3.
			if(brakeShake || iceShake) {
				theShip.transform.Rotate(new Vector3(2*Mathf.Sin(Time.time*20),turningRotation + 3*Mathf.Sin(Time.time * 23), 3*Mathf.Sin(Time.time*22)));
				if(iceShake && speed>3) {
					iceShake = false;
				}
			} else {
				theShip.transform.Rotate(new Vector3(0.5f*Mathf.Sin(Time.time*1), turningRotation + 1*Mathf.Sin(Time.time * 3), 1*Mathf.Sin(Time.time*2)));
			}
		}
		// Set position
		transform.position = level.pointFromT(t);
		
		// Set rotation
		transform.rotation = Quaternion.LookRotation(level.pointFromT(t+0.01f)-level.pointFromT(t-0.01f), Vector3.up);

		// The swipe hint fires once if roll is still exactly zero past t = 7.
		if(rot==0 && t>7 && swipeHintsShown==0 && level.levelNumber==1 && PlayerPrefs.GetInt("Level2Unlocked")==0)
		{	
			++swipeHintsShown;
			EventDispatcher.SendEvent ("GAMEPLAY_SHOWSWIPEHINT");
		}
		transform.Rotate(Vector3.forward, rot);
		
		if(gassBak1!=null) {
			// The offset is added in world axes and is not turned with the ship.
			gassBak1.transform.position = new Vector3(transform.position.x + gassBakOffset.x, transform.position.y + gassBakOffset.y, transform.position.z+gassBakOffset.z);
		}
		
		if(flamme!=null && PipeTimer.gameState !=PipeTimer.GameState.Paused) {
			flamme.animation.Play("motor");
			flamme.animation["motor"].enabled = true;
			flamme.animation["motor"].speed = 0f;
			// The flame clip is scrubbed by hand: playback speed is 0, and normalizedTime eases
			// toward InverseLerp(-2, 10, speed) plus jitter. For example, speed 4 maps to 0.5.
			// Sampling and then disabling keeps the clip from advancing on its own.
			flamme.animation["motor"].normalizedTime = Mathf.Lerp(flamme.animation["motor"].normalizedTime, Mathf.InverseLerp(-2, 10, currentCombinedSpeed) + flammeTarget, 8 * Time.deltaTime);
			flamme.animation.Sample();
			flamme.animation["motor"].enabled = false;
		}
		
		level.updatePipes(t);
	}
	
	float flammeTarget;
	
	void randomizeFlammeTarget() {
		flammeTarget = Random.Range (-0.2f, 0.2f);
	}
	
	void fire() {
		AudioController.Play("skudd"); 
		Projectile proj = (Projectile) Instantiate(QBProj);
		proj.level = level;
		// The projectile starts 0.4 ahead at the same roll and moves 10 faster than the ship's
		// combined speed.
		proj.t = t + 0.4f;
		proj.speed = speed + speedBoost + 10;
		proj.rot = rot;
	}
	
	// Called for things that need to be reset when resuming a level
	public void resetControls () {
		rot = 0;
		turningRotation = 0;
		PipeRiderInputControl.reset();
	}
	
	// Called from timer when starting game
	public void reset()
	{
		Debug.Log("we are resetting");
		
		level.reset();
		t = level.startT;
		speed = 1f;
		speedBoost = 0;
	}
	
	public float progressPercent() {
		// With startT 10, endT 110 and t 60 this gives 50.
		return Mathf.Floor(100 * (t - level.startT) / (level.endT-level.startT));
	}
	
	public float progress() {
		// Measured from zero, not from level.startT.
		return t / level.endT;
	}
}
