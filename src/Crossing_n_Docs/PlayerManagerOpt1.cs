/*
 * Drives a hopping player: it spawns the selected hero as a child of this object, turns mouse, key
 * and swipe input into a facing, and hops 32 units along it. Start queues setup, spawn and child
 * initialisation to run one per frame. Each frame Update runs the steps in a fixed order: input,
 * then the turn, the horizontal glide and the vertical arc, then the animatePlayerTo motion and
 * the ground check. A finished turn calls checkBlockAhead and then jump, and the ground check runs
 * once per landing to board, leave or sink from a tree_trunk or water object. Shared flags decide
 * which step may start: moving, canJump, _isRotating, grounded, CharacterIsDiabled and
 * IS_PLAYER_ALIVE. The CrossingEvents handlers end play by clearing IS_PLAYER_ALIVE.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using System;


public class PlayerManagerOpt1 : MonoBehaviour
{

		/// <summary>
		/// Swipe threshold in pixels, derived from the screen width in setUpInitialValues; a swipe
		/// must exceed it on its dominant axis to count.
		/// </summary>
		private float minSwipeDist;
		private float _currentSwipeDistHorTouch;
		private float _currentSwipeDistVerTouch;
		private float _ySwipValue;
		private float _xSwipValue;

		/// <summary>
		/// Screen.width is divided by this to give minSwipeDist; both are ints, so the division
		/// truncates (1080 / 19 gives 56) and a value of 0 throws.
		/// </summary>
		[Header ("Touch Setting")]
		public int minSwipeDist_Devider = 19;
		private Vector2
				startPosTouch =
						Vector2.zero;
		/// <summary>
		/// Direction from the latest key release or swipe, read by turnCharacter; NONE makes
		/// turnCharacter face yaw 90 like Up, so a plain tap turns to 90 and hops.
		/// </summary>
		private TOUCH_DIR curSwipDirection = TOUCH_DIR.NONE;
		/// <summary>
		/// Current facing; starts as DOWN to match the 270° yaw set in spawnPlayer, and jump raises
		/// OnOneStepAheadFunc only while it is Up.
		/// </summary>
		private TOUCH_DIR
				curCharacterRotation =
						TOUCH_DIR.DOWN;



		/// <summary>
		/// MoveForwardAnim_Update overwrites moveDuration with inverseMD or inverseMDFast and
		/// multiplies elapsed time by it, so there it acts as a rate, not a number of seconds.
		/// </summary>
		[Header ("Jump Animation Properties")]
		private float
				moveDuration =
						0.3f;
		private float
				antiSpeedT =
						0.12f;
		private bool grounded = true;
		private float
				moveAnywhereDuration =
						0.3f;
	/// <summary>
	/// Gates input, animatePlayerTo_Update and the ground check. It is false from
	/// setUpInitialValues until initPlayerPrefab, and the hit, off-screen and sky-creature handlers
	/// or fallInWater clear it again.
	/// </summary>
	[HideInInspector]
	public bool IS_PLAYER_ALIVE = true;
	
	/// <summary>
	/// Starts as a height offset of 40 and becomes an absolute local y in initPlayerPrefab, which
	/// adds the child's rest y, so that step must run once.
	/// </summary>
	private float
				maxJumpHeight =
						40f;
		/// <summary>
		/// Per-second Lerp factors for the rise and fall of a normal hop; jump resets them to
		/// 30/60, or 40/90 when fast, before each hop.
		/// </summary>
		private float
				jumpSpeed =
						30f;
		private float
				fallSpeed =
						70f;
 

		/// <summary>
		/// Any Inspector value is replaced in spawnPlayer by the instance loaded from Resources,
		/// which becomes a child of this object.
		/// </summary>
		[Header ("Player Prefab")]

		public
				GameObject
						playerPrefab;

		private Animator
				_playerAnimator;


		private PropSpeed
				_PlayerSpeedE =
						PropSpeed.Normal;
		private float
				inverseMD;
		private float
				inverseMDFast;
		private float
				inverseRTime;
		private float
				inverseRTimeFast;
		private float
				rotationTime;
		/// <summary>
		/// Start and end of the horizontal glide in this object's local space, shared by the
		/// forward hop and animatePlayerTo; each starter overwrites both.
		/// </summary>
		private Vector3
				startMarker;
		private Vector3
				endMarker;
		/// <summary>
		/// Time.time when the current turn, hop or animatePlayerTo glide began; each starter resets
		/// it, and deltaTime is recomputed from it every frame.
		/// </summary>
		private float
				startTime;
		private float
				deltaTime;
		/// <summary>
		/// True while a normal hop is still rising; it is cleared once the rounded height reaches
		/// maxJumpHeight, and the child then falls back to groundPos.
		/// </summary>
		private bool
				inputJump;
		private bool
				inputSpecialJump;
		private bool moving;
		/// <summary>
		/// True while the vertical arc of a normal hop runs; cleared when the child is back on
		/// groundPos.
		/// </summary>
		private bool canJump;
		/// <summary>
		/// movingToAnywhere drives the glide and jumpingAnywhere the arc started by
		/// animatePlayerTo; the character is re-enabled only after both end.
		/// </summary>
		private bool movingToAnywhere;
		private bool
				jumpingAnywhere;
		/// <summary>
		/// Blocks the turn, the forward glide and the arc while true. While the player is alive,
		/// animatePlayerTo_Update clears it on any frame with no animatePlayerTo motion, so it
		/// outlasts a frame only during that motion or once IS_PLAYER_ALIVE is false.
		/// </summary>
		[HideInInspector]
		public
				bool
						CharacterIsDiabled;
		private bool
				_isRotating;
		private bool
				_gotRotation;
		private
				Vector3
						_angleStartMarkerV;
		private Vector3
				_angleEndMarkerV;
		private Vector3
				maxJumpHeightV;
		private float
				groundHeight;
		/// <summary>
		/// Rest local position of the spawned child; the landing tests and the ground check in
		/// Update compare against it with Unity's approximate Vector3 ==.
		/// </summary>
		private Vector3
				groundPos;
		/// <summary>
		/// Gap between the last two input releases and the Time.time of the last one; GetClickRate
		/// compares the gap with 0.22 s.
		/// </summary>
		private float
				ClickRate;
		private float
				LastClick;
		private RaycastHit
				raycastHitInfoFront =
						default(RaycastHit);
		private RaycastHit
				raycastHitInfoBottom =
						default(RaycastHit);
		private Transform
				_transformMain;
		private Transform
				_transformPrefab;
		/// <summary>
		/// Ray origins are lifted above this object: by 5 for the forward cast, 10 for the downward
		/// cast and 200 for the downward re-cast onto a trunk.
		/// </summary>
		private Vector3
				ray_OffSet;
		private Vector3
				ray_BottomOffSet;
		private Ray
				rayFront;
		private Ray
				rayBottom;
		private Vector3
				_rayEndPoint;
		/// <summary>
		/// Set by checkBlockAhead when a ground_props object without a trunk or river tag lies
		/// within 37 units ahead; jump will not start while it is true.
		/// </summary>
		private bool
				obstacleAhead;
		/// <summary>
		/// bottomChecked limits checkBlockBottom to one run per landing, and JumpAnim_Update resets
		/// it on each frame of a hop's arc; landingFound marks that this run found a trunk below.
		/// </summary>
		private bool bottomChecked;
		private bool landingFound;
		/// <summary>
		/// Object this one is parented to while riding a trunk; null when not attached.
		/// </summary>
		private Transform
				LandingTransform;
		private Vector3
				ray_OffSetTop;

    [Header ("Water Particles")]
		public ParticleSystem
				_waterSplash;

		private GameObject CurrentCharacter;
		private GameDataManager _dataManager;
		private string currentCharPath;

		/// <summary>
		/// Setup steps run by CreateCharacter in order; each one depends on state left by the one
		/// before.
		/// </summary>
		private List<System.Action>
				_listOfActions;
		/// <summary>
		/// Set by startCharacterGame on the first press; before that, a press starts the game
		/// instead of squashing the character.
		/// </summary>
		private bool
				IsGameStarted;
		private int checking;



		void Start ()
		{



				CrossingEvents.OnPlayerGotHit += CrossingEvents_OnPlayerGotHit;
				CrossingEvents.OnPlayerOffScreen += CrossingEvents_OnPlayerOffScreen;
				// The sky-creature event shares the off-screen handler, so both end play the same
				// way; OnDisable removes all three subscriptions.
				CrossingEvents.OnSummonSkyCreature += CrossingEvents_OnPlayerOffScreen;


				_listOfActions =
						new List<System.Action> { setUpInitialValues,
				spawnPlayer,
				initPlayerPrefab
						};

				// A coroutine runs up to its first yield inside StartCoroutine, so
				// setUpInitialValues (which clears IS_PLAYER_ALIVE) completes before the first
				// Update; spawn and init follow on later frames.
				StartCoroutine ("CreateCharacter");
		}

		void setUpInitialValues ()
		{
				// These are reciprocals of durations: 1/7.142857 ≈ 0.14 s for a hop, 1/12.5 = 0.08
				// s fast, 1/14.285714 ≈ 0.07 s for a turn, 1/50 = 0.02 s fast.
				inverseMD = 7.142857f;
				inverseMDFast = 12.5f;
				inverseRTime = 14.285714f;
				inverseRTimeFast = 50f;

				// Keeps input and the ground check off until initPlayerPrefab has a child
				// transform for them to use.
				IS_PLAYER_ALIVE = false;

				_dataManager =
						new GameDataManager ();

				_transformMain =
						this.gameObject.transform;

				ray_OffSet =
						Vector3.up *
						5f;
				ray_BottomOffSet =
						Vector3.up *
						10f;
				ray_OffSetTop =
						Vector3.up *
						200f;

				minSwipeDist =
						Screen.width /
						minSwipeDist_Devider;
				// Has no effect, because the int division already produced a whole number.
				minSwipeDist =
						Mathf.RoundToInt (minSwipeDist);

				// The first GetClickRate measures its gap from this moment.
				LastClick =
						Time.time;
		}

		/// <summary>
		/// Runs one setup action per frame with an end-of-frame wait between them, so spawnPlayer
		/// sees the data manager and initPlayerPrefab sees the spawned instance.
		/// </summary>
		IEnumerator CreateCharacter ()
		{
				int _n = 0;
				int
						_maxNum =
								_listOfActions.
										Count;
				while (_n < _maxNum) {
						_listOfActions [_n] ();
						_n++;
						yield return new WaitForEndOfFrame ();
				}
		}

		void spawnPlayer ()
		{
		// Loads the prefab named "GameHeros" plus the stored selection, spawns it at this object's
		// position and parents it here, so its localPosition is relative to this object.
		currentCharPath = _dataManager.GetSelectCurrentCharacter();
				playerPrefab = Instantiate(Resources.Load("GameHeros"+currentCharPath), this.gameObject.transform.position, Quaternion.identity) as GameObject;
				playerPrefab.transform.parent = this.gameObject.transform;


				// Yaw 270 is the angle turnCharacter uses for DOWN, which matches the starting
				// value of curCharacterRotation.
				_transformMain.rotation =
						Quaternion.Euler (new
								Vector3 (_transformMain.eulerAngles.x,
										270,
										_transformMain.eulerAngles.z)
						);
		}

		void OnDisable ()
		{
				CrossingEvents.OnPlayerGotHit -= CrossingEvents_OnPlayerGotHit;
				CrossingEvents.OnPlayerOffScreen -= CrossingEvents_OnPlayerOffScreen;
			CrossingEvents.OnSummonSkyCreature -= CrossingEvents_OnPlayerOffScreen;
		}


		void initPlayerPrefab ()
		{
				_transformPrefab =
						playerPrefab.
						transform;

				// The child's local position becomes the rest point; hops lift it toward
				// maxJumpHeightV and return it here.
				groundPos =
						_transformPrefab.
						localPosition;
				groundHeight =
						_transformPrefab.
								localPosition.
								y;

				// Example: a rest y of 0 gives maxJumpHeight 40, and maxJumpHeightV becomes (x,
				// 40, z) using the rest x and z.
				maxJumpHeight =
						_transformPrefab.
								localPosition.
								y +
						maxJumpHeight;
				maxJumpHeightV =
						new Vector3 (_transformPrefab.
										localPosition.
										x,
								maxJumpHeight,
								_transformPrefab.
										localPosition.
										z);

				IS_PLAYER_ALIVE = true;

				// Starts the endless idle squash loop that startCharacterGame later kills.
				playerBouncey ();
		}

	void Update ()
		{
		
				// Order matters: input comes first, then the turn, the forward glide and the arc
				// (skipped while disabled), then the animatePlayerTo motion and the ground check
				// (only while alive).
				if (IS_PLAYER_ALIVE) {
						touchUpdate();
				}


				if (!CharacterIsDiabled) {
						rotateCharacter_Update();
						MoveForwardAnim_Update ();
						JumpAnim_Update ();
				}


				if (IS_PLAYER_ALIVE) {
						animatePlayerTo_Update ();

						if (!moving) {
								// Unity's Vector3 == is approximate, so the Lerp-driven fall
								// counts as landed once the child is within a tiny distance;
								// landing then runs the one-shot bottom check.
								if (_transformPrefab.localPosition == groundPos) {
										grounded = true;
										checkBlockBottom ();
								} else {

										grounded = false;
								}


						}

				}

		}

		/// <summary>
		/// Runs once because of the IS_PLAYER_ALIVE guard. It stops input and motion, kills the
		/// squash tween and every coroutine on this component, snaps the child to this object's
		/// origin and flattens it with a 0.01 s scale tween under the same id.
		/// </summary>
		void CrossingEvents_OnPlayerGotHit ()
		{
				if (IS_PLAYER_ALIVE) {
						IS_PLAYER_ALIVE = false;
						CharacterIsDiabled = true;

						Holoville.HOTween.
								HOTween.
								Kill ("playerTweenAnti");
						this.StopAllCoroutines ();

						_transformPrefab.
								localPosition =
										Vector3.
												zero;

						Holoville.HOTween.
								HOTween.To (_transformPrefab.
												transform,
										0.01f,
										new
				TweenParms ().
										Prop ("localScale",
										new
												Vector3 (1.4f, 0.1f, 1.4f)
										).Id
				 ("playerTweenAnti").Ease (EaseType.
														EaseInOutBounce));
				}

		}

		/// <summary>
		/// Same shutdown as a hit, but the child is neither moved nor flattened.
		/// </summary>
		void CrossingEvents_OnPlayerOffScreen ()
		{
				if (IS_PLAYER_ALIVE) {
						IS_PLAYER_ALIVE =
								false;
						CharacterIsDiabled =
								true;
						Holoville.HOTween.
								HOTween.
								Kill
								("playerTweenAnti");
						this.
								StopAllCoroutines
								();
				}
		}

		void enableChar ()
		{
				CharacterIsDiabled = false;
				Debug.Log ("CharacterIsDiabled : " + CharacterIsDiabled);
		}

		/// <summary>
		/// Runs the glide and the arc that animatePlayerTo set up. The glide divides elapsed time
		/// by moveAnywhereDuration, and the arc rises with factor 70 and falls with factor 155,
		/// each times smoothDeltaTime.
		/// </summary>
		void animatePlayerTo_Update ()
		{

				if (movingToAnywhere) {
						// Here moveAnywhereDuration is a true duration: 0.075 s into a 0.15 s
						// glide gives 0.5, which SmoothStep keeps at 0.5, so the glide is half
						// way.
						deltaTime =
								(Time.time -
										startTime) /
								moveAnywhereDuration;
						if (_transformMain.localPosition !=
								endMarker) {
								_transformMain.
										localPosition =
												Vector3.Lerp (startMarker,
														endMarker,
														Mathf.
																SmoothStep
																(0f,
																		1f,
																		deltaTime));
						} else {

								movingToAnywhere =
										false;
						}
				}

				if (jumpingAnywhere) {

						// Heights are rounded to two decimals because Lerp approaches the peak
						// asymptotically; coming within 0.005 of it counts as reaching it.
						if (Math.
						Round
						(
								_transformPrefab.
										localPosition.
										y,
								2) >=
						Math.
						Round (maxJumpHeight,
								2))
								inputSpecialJump =
										false;
						if (inputSpecialJump) {
								_transformPrefab.
										localPosition =
												Vector3.
														Lerp (_transformPrefab.
																localPosition,
																maxJumpHeightV,
                              70f* Time.smoothDeltaTime);
						} else if (!inputSpecialJump) {

								// At 60 fps the factor is 155 × 0.0167 ≈ 2.6, which Lerp clamps to
								// 1, so the fall usually ends in a single frame.
								_transformPrefab.
										localPosition =
												Vector3.
														Lerp (_transformPrefab.
																localPosition,
																groundPos,
                                155f * Time.smoothDeltaTime);
								if (_transformPrefab.
										localPosition ==
										groundPos)//landed here
								{

										jumpingAnywhere =
												false;
										// Notifies the ridden object (the trunk's parent) of the
										// landing; with DontRequireReceiver, nothing happens if no
										// script there handles WoodTrunkBounc.
										if (LandingTransform != null) {
												LandingTransform.
														gameObject.
														SendMessage
														("WoodTrunkBounc",
																SendMessageOptions.
																		DontRequireReceiver);
											
										}
								}
						}
				}

				// Runs on every live frame, so the character is re-enabled as soon as neither
				// motion is active, even on frames where neither was ever started.
				if (!jumpingAnywhere
						&& !movingToAnywhere) {
						CharacterIsDiabled =
								false;
				}
		}

		/// <summary>
		/// Starts a 0.15 s glide of this object to newPosition, in its current parent's space,
		/// together with an arc of the child; any squash is cancelled and the scale restored first.
		/// </summary>
		void animatePlayerTo (Vector3 newPosition)
		{

				moveAnywhereDuration =
						0.15f;

				Holoville.HOTween.
						HOTween.
						Kill
						("playerTweenAnti");
				_transformPrefab.
						transform.
						localScale =
								new Vector3 (1f,
										1f,
										1f);

				startTime =
						Time.time;
				endMarker =
						newPosition;
				// Read after the caller has reparented this object, so both markers are in the new
				// parent's local space.
				startMarker =
						this.gameObject.
								transform.
								localPosition;
				inputSpecialJump =
						true;
				jumpingAnywhere =
						true;
				movingToAnywhere =
						true;
		}

		/// <summary>
		/// Raises the splash audio event, plays a splash clone here, ends play and sinks this
		/// object 100 units against its up axis.
		/// </summary>
		void fallInWater (Vector3 splashPoint)
		{

				CrossingEvents.
						OnWaterSplash_AudioFunc
						();
				ParticleSystem
						mySplash =
								Instantiate
								(_waterSplash,
										this.
												gameObject.
												transform.
												position,
										Quaternion.
												identity)
										as
				ParticleSystem;
				mySplash.Play ();

				IS_PLAYER_ALIVE =
						false;

				StartCoroutine (playerGoDown (this.gameObject.transform.position
					- this.transform.up * 100	)
				);
		}

		/// <summary>
		/// Moves at 300 units per second with MoveTowards, which lands exactly on endPoint, so the
		/// loop ends; 100 units take about a third of a second.
		/// </summary>
		IEnumerator playerGoDown (Vector3 endPoint)
		{
				float
						sqrRemainingDis =
								(transform.
												position -
										endPoint).
								sqrMagnitude;

				while (sqrRemainingDis >
						float.
								Epsilon) {
						this.gameObject.
								transform.
								position =
										Vector3.
												MoveTowards (this.gameObject.
														transform.
														position,
														endPoint,
														300f * Time.
																deltaTime);
						sqrRemainingDis =
								(transform.
												position -
										endPoint).
								sqrMagnitude;
						yield return null;
				}
		}

		void reEnableCharacter ()
		{
				CharacterIsDiabled =
						false;
		}

		/// <summary>
		/// Casts 37 units forward from 5 units up, on the ground_props layer only, which reaches
		/// past the 32-unit hop. A trunk redirects the hop onto it, a river side redirects it onto
		/// the bank, and anything else marks an obstacle.
		/// </summary>
		void checkBlockAhead ()
		{
				rayFront =
						new Ray (this.gameObject.
										transform.
										position +
								ray_OffSet,
								this.gameObject.
										transform.
										forward);

				if (Physics.
						Raycast (rayFront,
								out
								raycastHitInfoFront,
								37f,
								1 <<
						LayerMask.
						NameToLayer
						("ground_props"))) {

			  		if (raycastHitInfoFront.
							collider.
							gameObject.
							tag ==
							"tree_trunk") {
              
						// Ignores a trunk whose parent is already the ridden object and does
						// nothing while an animatePlayerTo motion runs, so a trunk is boarded only
						// once.
						if (LandingTransform !=
								raycastHitInfoFront.
										collider.
										gameObject.
										transform.
										parent) {
								if (!jumpingAnywhere && !movingToAnywhere) {
										CharacterIsDiabled =
												true;
										Holoville.
												HOTween.
												HOTween.
												Kill
												("playerTweenAnti");
										// Clearing the turn and hop flags stops the normal glide
										// and arc, so animatePlayerTo takes over.
										_isRotating =
												false;
										moving =
												false;
										canJump =
												false;
										grounded =
												true;
										_transformPrefab.
												transform.
												localScale =
														new Vector3 (1f,
																1f,
																1f);
										// Reparenting happens before animatePlayerTo, so its start
										// marker and the trunk's localPosition (relative to that
										// same parent) share one space.
										LandingTransform =
												raycastHitInfoFront.
														collider.
														gameObject.
														transform.
														parent;
										this.
												gameObject.
												transform.
												parent =
														LandingTransform;
										animatePlayerTo (raycastHitInfoFront.
												collider.
												gameObject.
												transform.
												localPosition);
								}
						}
					} else if (raycastHitInfoFront.
							collider.
							gameObject.
							tag ==
							"river_side") {
						CharacterIsDiabled =
								true;
						Holoville.
								HOTween.
								HOTween.
								Kill
								("playerTweenAnti");
						// When riding a trunk, detaching first makes the world position passed
						// below equal this object's localPosition.
						if (LandingTransform !=
								null) {
								this.
										gameObject.
										transform.
										parent =
												null;
								LandingTransform =
										null;
						}
						_isRotating =
								false;
						moving =
								false;
						canJump =
								false;
						grounded =
								true;
						_transformPrefab.
								transform.
								localScale =
										new Vector3 (1f,
												1f,
												1f);
						animatePlayerTo (raycastHitInfoFront.
								collider.
								gameObject.
								transform.
								position);
				} else {
						// Only this branch and the no-hit branch write obstacleAhead; the trunk
						// and river branches leave its earlier value in place.
						obstacleAhead = true;//some wall
				}
            

		} else {
				obstacleAhead = false;
		}
}

		/// <summary>
		/// Runs once per landing: casts 62 units down from 10 units up on ground_props and decides
		/// whether the player sinks, boards a trunk or leaves one.
		/// </summary>
		void checkBlockBottom ()
		{
				if (!bottomChecked) {
						bottomChecked = true;
						landingFound = false;
            
						rayBottom = new Ray (base.gameObject.transform.position + ray_BottomOffSet, -UnityEngine.Vector3.up);

						if (Physics.
						Raycast (rayBottom,
								out
								raycastHitInfoBottom,
								62f,
								1 <<
						LayerMask.
						NameToLayer
						("ground_props"))) {

						if (raycastHitInfoBottom.
								collider.
								gameObject.CompareTag ("water"))
						{
								// Water detaches and disables the player, then fallInWater ends
								// play, so animatePlayerTo_Update no longer runs to clear the
								// disable flag.
								this.gameObject.transform.
										parent =
												null;
								CharacterIsDiabled =
										true;
								fallInWater (_rayEndPoint);
						} else if (raycastHitInfoBottom.
										collider.
										gameObject.CompareTag ("tree_trunk")) {
								landingFound =
										true;
								// Re-casts from 200 units up, 400 units down, to find the first
								// ground_props collider below, then snaps this object to that
								// collider's local position under its parent.
								rayFront =	new Ray (transform.position + ray_OffSetTop,	Vector3.down);

								if (Physics.
										Raycast (rayFront,
												out
												raycastHitInfoFront,
												400f,
												1 <<
										LayerMask.
										NameToLayer
										("ground_props"))) {
                            
										CharacterIsDiabled =
												true;
										Holoville.
												HOTween.
												HOTween.
												Kill
												("playerTweenAnti");
										_isRotating =
												false;
										moving =
												false;
										canJump =
												false;
										grounded =
												true;
										_transformPrefab.
												transform.
												localScale =
														new Vector3 (1f,
																1f,
																1f);
										LandingTransform =
												raycastHitInfoFront.
														collider.
														gameObject.
														transform.
														parent;
										this.
												gameObject.
												transform.
												parent =
														LandingTransform;
										this.
												gameObject.
												transform.
												localPosition =
														raycastHitInfoFront.collider .gameObject.
																transform.
																localPosition;
										// Re-enabled in the same call because the snap is instant
										// and no animatePlayerTo motion is running.
										CharacterIsDiabled =
												false;
								}
						}

							if (LandingTransform !=
									null) {
								// Standing on something whose parent is not the ridden object,
								// with no trunk found in this run, detaches the player, as when
								// stepping off a trunk onto another prop.
								if (raycastHitInfoBottom.
												collider.
												gameObject.
												transform.
												parent !=
										LandingTransform
								&& !landingFound) {
										this.
												gameObject.
												transform.
												parent =
														null;
										LandingTransform =
												null;

								}
						}
				} else {
						// When nothing lies below within range, the player is also detached from
						// any trunk.
						if (LandingTransform !=
								null) {
                      this.gameObject.transform.parent = null;
								LandingTransform = null;
						}
				}
			}
    
		}

		/// <summary>
		/// Loops forever (-1) between normal and squashed scale, 0.45 s each way, until
		/// startCharacterGame kills it by its id.
		/// </summary>
		void playerBouncey ()
		{
				HOTween.
						To (_transformPrefab,
								0.45f,
								new
								TweenParms ().
						Prop ("localScale",
				new
						Vector3 (1.1f,
						0.83f,
						1.1f)).Loops
						 (-1,
								LoopType.
							Yoyo).
						Ease
						 (EaseType.
				EaseInOutBounce).
						Id
						 ("startGameCharacterBounce")
				);
		}




		/// <summary>
		/// Drives the vertical arc of a normal hop on the child: it rises with factor jumpSpeed
		/// toward maxJumpHeightV, then falls with factor fallSpeed to groundPos.
		/// </summary>
		void JumpAnim_Update ()
		{
				if (canJump) {
						// Resetting this here lets the next landing run checkBlockBottom again.
						bottomChecked =
								false;
						// Example at 60 fps: the factor is 30 × 0.0167 = 0.5, so the remaining
						// height halves each frame. A 40-unit rise takes about 13 frames (≈0.22 s)
						// to come within 0.005, and a fall factor of 60 × 0.0167 = 1 then lands in
						// one frame.
						if (Math.
						Round
						(
								_transformPrefab.
										localPosition.
										y,
								2) >=
						Math.
						Round (maxJumpHeight,
								2))
								inputJump =
										false;
						if (inputJump) {



								_transformPrefab.
										localPosition =
												Vector3.
														Lerp (_transformPrefab.
																localPosition,
																maxJumpHeightV,
																jumpSpeed *
																Time.
																		smoothDeltaTime);
						} else if (!inputJump) {
 
								_transformPrefab.
										localPosition =
												Vector3.
														Lerp (_transformPrefab.
																localPosition,
																groundPos,
																fallSpeed *
																Time.
																		smoothDeltaTime);
								if (_transformPrefab.
										localPosition ==
										groundPos)//landed here
										canJump =
												false;
						}
				}
		}

		/// <summary>
		/// Coroutine form of the same arc; it steps once at the end of each frame and stops itself
		/// by name on landing.
		/// </summary>
		IEnumerator JumpAnim ()
		{
				for (;;) {
						if (Math.
						Round
						(
								_transformPrefab.
										localPosition.
										y,
								2) >=
						Math.
						Round (maxJumpHeight,
								2))
								inputJump =
										false;
						if (inputJump) {
								_transformPrefab.
										localPosition =
												Vector3.
														Lerp (_transformPrefab.
																localPosition,
																maxJumpHeightV,
																jumpSpeed *
																Time.
																		smoothDeltaTime);
						} else if (!inputJump) {
								_transformPrefab.
										localPosition =
												Vector3.
														Lerp (_transformPrefab.
																localPosition,
																groundPos,
																fallSpeed *
																Time.
																		smoothDeltaTime);
								if (_transformPrefab.
										localPosition ==
										groundPos)//landed here
										StopCoroutine
										("JumpAnim");
						}

						yield return new
								WaitForEndOfFrame
								();
				}

		}



  /// <summary>
  /// Turns this object from _angleStartMarkerV to _angleEndMarkerV in about 0.07 s (0.02 s when
  /// fast), then checks ahead and hops.
  /// </summary>
  private void rotateCharacter_Update ()
{
		if (_isRotating) {
            
				rotationTime =inverseRTime;
				if (_PlayerSpeedE ==PropSpeed.Fast) {
						rotationTime = inverseRTimeFast;
				}


				deltaTime =
						(Time.time -
								startTime) *
						rotationTime;

				// If the start and end yaw already match, as when the current direction is pressed
				// again, the comparison finds them equal on the first frame and the hop starts at
				// once.
				if (Math.
						Round (_transformMain.
										eulerAngles.
										y,
								2) !=
						Math.
						Round (_angleEndMarkerV.
										y,
								2)
				) {

						// Lerp works on raw Euler numbers, so a turn from 270 to 0 sweeps through
						// 180 and 90 instead of turning the short way past 360.
						_transformMain.
								rotation =
										Quaternion.
												Euler (Vector3.
																Lerp (_angleStartMarkerV,
																		_angleEndMarkerV,
																		Mathf.
																				SmoothStep
																				(0f,
																						1f,
																						deltaTime)));
				} else {

						_isRotating = false;
						// checkBlockAhead runs first, so a trunk or river side can disable the
						// character, or a wall can set obstacleAhead, before jump tests them.
						checkBlockAhead ();
						jump ();
				}
		}
}


  /// <summary>
  /// Starts a turn only when the character is idle on the ground; Up maps to yaw 90, DOWN to 270,
  /// LEFT to 0 and RIGHT to 180, keeping x and z.
  /// </summary>
  private void turnCharacter ()
{
		if (
				!
				CharacterIsDiabled
				&&
				!moving
				&& grounded
				&& !canJump
				&& !_isRotating
		) {

				_angleStartMarkerV =
						_transformMain.eulerAngles;

				_angleEndMarkerV =			_angleStartMarkerV;

				if (curSwipDirection ==	TOUCH_DIR.Up) {
						_angleEndMarkerV =new Vector3 (_angleStartMarkerV.x,
										90,
										_angleStartMarkerV.z);
				} else if (curSwipDirection ==TOUCH_DIR.DOWN) {
						_angleEndMarkerV =new Vector3 (_angleStartMarkerV.x,
										270,
										_angleStartMarkerV.z);
				} else if (curSwipDirection ==TOUCH_DIR.LEFT) {
						_angleEndMarkerV =new Vector3 (_angleStartMarkerV.x,
										0,
										_angleStartMarkerV.z);
				} else if (curSwipDirection ==TOUCH_DIR.RIGHT) {
						_angleEndMarkerV =new Vector3 (_angleStartMarkerV.x,
										180,
										_angleStartMarkerV.z);
				}

				if (curSwipDirection != TOUCH_DIR.NONE) {
						curCharacterRotation =curSwipDirection;

						startTime =	Time.time;
						_isRotating =	true;
				} else {
            
            
				// NONE, from a tap or a swipe that is too short, turns to yaw 90 just as Up does.
				_angleEndMarkerV =new Vector3 (_angleStartMarkerV.x,90,_angleStartMarkerV.z);

						curCharacterRotation =TOUCH_DIR.Up;
            
						startTime =	Time.time;
						_isRotating =	true;
				}

		}
}

		/// <summary>
		/// Glides this object from startMarker to endMarker. At normal speed, 0.07 s elapsed gives
		/// 0.5, which SmoothStep keeps at 0.5, so 16 of the 32 units; SmoothStep clamps to 1 after
		/// about 0.14 s.
		/// </summary>
		void MoveForwardAnim_Update ()
		{

				if (moving) {
						moveDuration =
								inverseMD;
						if (_PlayerSpeedE ==
								PropSpeed.
										Fast) {
								moveDuration =
										inverseMDFast;
						}

						deltaTime =
								(Time.time -
										startTime) *
								moveDuration;
						if (_transformMain.localPosition !=
								endMarker) {
								_transformMain.
										localPosition =
												Vector3.
														Lerp (startMarker,
																endMarker,
																Mathf.
																		SmoothStep
																		(0f,
																				1f,
																				deltaTime));
						} else {

								// Clearing moving lets Update run the ground check on the next
								// frame the child is on groundPos.
								moving =
										false;

						}
				}
		}

		/// <summary>
		/// Coroutine variant that moves the world position and divides elapsed time by
		/// moveDuration, stopping itself by name at the end.
		/// </summary>
		IEnumerator MoveForwardAnim ()
		{

				for (;;) {
						deltaTime =
								(Time.time -
										startTime) /
								moveDuration;
						if (_transformMain.position !=
								endMarker) {
								_transformMain.
										position =
												Vector3.
														Lerp (startMarker,
																endMarker,
																Mathf.
																		SmoothStep
																		(0f,
																				1f,
																				deltaTime));
						} else {

								StopCoroutine
								("MoveForwardAnim");

						}
						yield return new
								WaitForEndOfFrame
								();
				}
		}



		/// <summary>
		/// On a press, squashes the child under the id playerTweenAnti if it is grounded, still and
		/// enabled; jump later completes that tween and restores the scale.
		/// </summary>
		void anticipatePlayer ()
		{

				if (grounded && !moving
						&& !_isRotating) {
						antiSpeedT =
								0.12f;
						if (_PlayerSpeedE ==
								PropSpeed.
										Fast) {
								antiSpeedT =
										0.035f;
						}
						if (grounded
								&& !CharacterIsDiabled) {
								Holoville.
										HOTween.
										HOTween.
										To (_transformPrefab.
												transform,
												antiSpeedT,
												new
				TweenParms ().
												Prop
												("localScale",
												new
														Vector3 (1.1f,
																0.78f,
																1.2f)).
														Id
														("playerTweenAnti").
														Ease
														(EaseType.
														EaseInOutBounce));
						}
				} else {

						// A press while the character is busy sets Fast; on keyboard and touch,
						// GetClickRate sets the speed again on the release.
						_PlayerSpeedE =	PropSpeed.Fast;
				}
		}

		/// <summary>
		/// Example: releases at 1.00 s and 1.15 s give a gap of 0.15 &lt; 0.22, so Fast; releases
		/// at 1.00 s and 1.30 s give Normal.
		/// </summary>
		void GetClickRate ()
		{
				_PlayerSpeedE =
						PropSpeed.Normal;
				ClickRate =
						Time.time -
						LastClick;
				LastClick =
						Time.time;
				if (ClickRate < 0.22f) {
						_PlayerSpeedE =
								PropSpeed.Fast;
				}
		}


/// <summary>
/// Starts a normal hop 32 units along forward, but only with no obstacle, not disabled, grounded,
/// not moving and not turning; when blocked or disabled, the squash is completed and the scale
/// reset instead.
/// </summary>
void jump (){
if (!obstacleAhead && !CharacterIsDiabled) {
	if (grounded && !moving && !_isRotating) {
                       
    jumpSpeed = 30f;
	fallSpeed = 60f;
	if (_PlayerSpeedE == PropSpeed.Fast)
	{
		jumpSpeed = 40f;
		fallSpeed = 90f;
	}
						Holoville.
								HOTween.HOTween.Complete ("playerTweenAnti");
						_transformPrefab.
								transform.
								localScale =
										new Vector3 (1f,
												1f,
												1f);
						startTime =
								Time.time;
						// forward is a world-space direction added to localPosition, so this gives
						// 32 units along it only when the parent frame is unrotated and unscaled.
						endMarker =	this.gameObject.transform.localPosition + this.gameObject.transform.forward *32 ;
						startMarker =
								this.gameObject.
										transform.
										localPosition;
						// A trunk or river side found here hands over to animatePlayerTo and sets
						// the disable flag, which keeps the forward glide and the arc from running
						// while it stays set.
						checkBlockAhead ();
						inputJump =
								true;
						canJump =
								true;
						moving =
								true;
						if (curCharacterRotation ==	TOUCH_DIR.Up) {
								CrossingEvents.
										OnOneStepAheadFunc
										();
						}
	}
				} else {
						Holoville.
								HOTween.
								HOTween.
								Complete
								("playerTweenAnti");
						_transformPrefab.
								transform.
								localScale =
										new Vector3 (1f,
												1f,
												1f);
				}
}

		/// <summary>
		/// Runs on the first press only: stops the idle bounce, raises the touched event and starts
		/// a turn to yaw 90, and the end of that turn checks ahead and hops.
		/// </summary>
		void startCharacterGame ()
		{
				if(!IsGameStarted){

				IsGameStarted = true;
		_PlayerSpeedE = PropSpeed.Normal;
				Holoville.
						HOTween.
               
						HOTween.
						Kill
						("startGameCharacterBounce");
				CrossingEvents.
						OnPlayerIsJustBeenTouchedFunc
						();
                
				_angleEndMarkerV =
						new
								Vector3 (_angleStartMarkerV.
										x,
										90,
										_angleStartMarkerV.
												z);

				curCharacterRotation =
						TOUCH_DIR.Up;
            
				startTime =
						Time.time;
				_isRotating =
						true;
						
    	}
			}

		void CalculateTouchDirection (Vector2 _inputTouch)
		{

				// Each axis distance is the absolute pixel difference, rounded. Example with a
				// threshold of 56, from (100,200) to (130,400): vertical 200 and horizontal 30, so
				// Up, since touch y grows upward. Equal or short distances give NONE.
				_currentSwipeDistVerTouch =
						Mathf.
								RoundToInt ((new
										Vector3 (0,
												_inputTouch.
														y,
												0) -
								new
										Vector3 (0,
												startPosTouch.
														y,
												0)).magnitude);
				_ySwipValue =
						Mathf.
								Sign (_inputTouch.
										y -
										startPosTouch.
												y);

				_currentSwipeDistHorTouch =
						Mathf.
								RoundToInt ((new
										Vector3 (0,
												_inputTouch.
														x,
												0) -
								new
										Vector3 (0,
												startPosTouch.
														x,
												0)).magnitude);
				_xSwipValue =
						Mathf.
								Sign (_inputTouch.
										x -
										startPosTouch.
												x);
				if (_currentSwipeDistVerTouch >
						minSwipeDist
						&& _currentSwipeDistVerTouch >
						_currentSwipeDistHorTouch) {
						if (_ySwipValue >
								0) {
								//UP motion
								curSwipDirection =TOUCH_DIR.Up;
						} else if (_ySwipValue <
								0) {
								//DOWN motion
								curSwipDirection = TOUCH_DIR.DOWN;
						}
				} else if (_currentSwipeDistHorTouch >
						minSwipeDist
						&& _currentSwipeDistHorTouch >
						_currentSwipeDistVerTouch
				) {
						if (_xSwipValue >
								0) {
								//Right motion
								curSwipDirection =
										TOUCH_DIR.
										RIGHT;
						} else if (_xSwipValue <
								0) {
								//Left motion
								curSwipDirection =
										TOUCH_DIR.
										LEFT;
						}
				} else {

						curSwipDirection =
								TOUCH_DIR.
										NONE;
				}
		}

		/// <summary>
		/// Mouse and keys are read only in the editor and on Windows and WSA x86 players; touches
		/// are read on every platform.
		/// </summary>
		void touchUpdate ()
		{



			if (Application.isEditor
		 || Application.platform ==RuntimePlatform.WSAPlayerX86
		 || Application.platform ==RuntimePlatform.WindowsPlayer) {
						// A mouse press squashes the character or starts the game; the release
						// hops in the current facing with no turn and no click-rate update.
						if (Input.GetMouseButtonDown (0)) {

								if (IsGameStarted) {
										anticipatePlayer ();
								
								} else {
                   			startCharacterGame ();
								}
            
						} else if (Input.
								GetMouseButtonUp (0)) {

									checkBlockAhead ();
									jump ();
							
						}

						// Any movement key press squashes the character or starts the game;
						// because this test leads the chain, a key released in the same frame is
						// not read.
						if (Input.
						GetKeyDown
						(KeyCode.
								W)
						|| Input.
						GetKeyDown
						(KeyCode.
								S)
						|| Input.
						GetKeyDown
						(KeyCode.
								A)
						|| Input.
						GetKeyDown
						(KeyCode.
								D)
						|| Input.
						GetKeyDown
						(KeyCode.
										UpArrow)
						|| Input.
						GetKeyDown
						(KeyCode.
										DownArrow)
						|| Input.
						GetKeyDown
						(KeyCode.
										LeftArrow)
						|| Input.
						GetKeyDown
						(KeyCode.
										RightArrow)
				) {
						if (IsGameStarted) {
								anticipatePlayer ();
						} else {
								startCharacterGame ();
						}
				} else if (Input.
								GetKeyUp
								(KeyCode.
										W)
								|| Input.
								GetKeyUp
								(KeyCode.
										UpArrow)
				) {
						// A release turns to that direction, and the turn ends in a hop; then the
						// speed is updated from the gap between releases.
						curSwipDirection =
								TOUCH_DIR.
										Up;
						turnCharacter ();
						GetClickRate ();
				} else if (Input.
								GetKeyUp
								(KeyCode.
										S)
								|| Input.
								GetKeyUp
								(KeyCode.
										DownArrow)
				) {
						curSwipDirection =
								TOUCH_DIR.
										DOWN;
						turnCharacter ();
						GetClickRate ();
				} else if (Input.
								GetKeyUp
								(KeyCode.
										A)
								|| Input.
								GetKeyUp
								(KeyCode.
										LeftArrow)
				) {
						curSwipDirection =
								TOUCH_DIR.
										LEFT;
						turnCharacter ();
						GetClickRate ();
				} else if (Input.
								GetKeyUp
								(KeyCode.
										D)
								|| Input.
								GetKeyUp
								(KeyCode.
										RightArrow)
				) {
						curSwipDirection =
								TOUCH_DIR.
										RIGHT;
						turnCharacter ();
						GetClickRate ();
				}

		}

		if (Input.touches.Length >
				0) {
				for (int i = 0;
				i <
				Input.touchCount;
				 ++i) {

					
						if (Input.
						GetTouch
								(i).
								phase ==
						TouchPhase.
								Began) {
// The start point is recorded only once the game is running, so the press that starts the game
// keeps the earlier start point.
if(IsGameStarted==true){
								anticipatePlayer ();
								startPosTouch = Input.GetTouch (i).position;
						} else {
								startCharacterGame ();
						}
            
				} else if (Input.
						GetTouch (i).
						phase ==
						TouchPhase.
								Ended
				) {
							CalculateTouchDirection (Input
										.GetTouch (i)
										.position);
							turnCharacter ();
							// Reset after turning, so a later release without a new swipe reads as
							// NONE.
							curSwipDirection =TOUCH_DIR.NONE;
							GetClickRate ();
				} else if (Input.
								GetTouch (i).
								phase ==
								TouchPhase.
										Canceled
						)
                        
                        {
								curSwipDirection =
										TOUCH_DIR.
												NONE;
						}

				}
		}

		}






}

/// <summary>
/// Only Normal and Fast are ever assigned in this class.
/// </summary>
public enum PropSpeed
{

		Normal,
		Fast,
		Speed
}
