/*
 * Fires a colored ray from a beamer that sits still or rides above a player as a hat, aiming at a
 * player chosen by color. roomLink tints the object, hides its existing meshes and builds the
 * beamer model, which holds the flares and may supply a new ray exit. Each Update then aims,
 * sphere-casts toward the target, kills an other-colored player unless a same-colored player
 * stands closer in the beam, and draws a jittered line. The line is turned off whenever the beamer
 * does not fire. OnDrawGizmos previews the aim in the editor.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;


public enum BEAMER_TYPE { horizontal, vertical, hat }
public class GE_DeathRay : GE_BaseLevelObject
{
	public BEAMER_TYPE beamerType;
	public GameObject rayExit;
	public INTERACTION_COLOR targetColor;
	public bool alwaysOn;
	public GameObject directionalTargetOverride;
	public float shieldCheckRadius = 0.2f;
	public bool autoLookAtTarget = true;
	public bool autoAdjustRayExit = true;

	public GE_BeamerModel model;
	/// <summary>
	/// Counts seconds while the room is normal; the ray cannot fire until it passes 0.5.
	/// </summary>
	private float _activeTimer;
	private LineRenderer _lr;
	/// <summary>
	/// Refreshed to 0.2 while triggered and drained each frame a target exists, so the ray keeps
	/// firing about 0.2 seconds after the trigger ends.
	/// </summary>
	private float _deactivationBuffer;
	public float targetYMod;
	private GE_PlayerBase _hatParent;
	public bool ModelIsVisible = true;

	/// <summary>
	/// Tracks whether the activate sound has played; only the entry for this beamer's own
	/// interaction color is read or written.
	/// </summary>
	Dictionary<INTERACTION_COLOR, bool> _activeSoundChecks = new Dictionary<INTERACTION_COLOR, bool>(); 

	public override void roomLink()
	{
		base.roomLink();

		clearMeshOnDestruct = true;

		_activeSoundChecks.Add(INTERACTION_COLOR.red, false);
		_activeSoundChecks.Add(INTERACTION_COLOR.blue, false);
		_activeSoundChecks.Add(INTERACTION_COLOR.yellow, false);
		_activeSoundChecks.Add(INTERACTION_COLOR.green, false);

		MGMeshUtil.setMeshColor(this.gameObject, colorRef, false, false);
		MGMeshUtil.setMeshColor(rayExit, colorRef, false, false);
		Light[] lights = this.gameObject.GetComponentsInChildren<Light>();
		foreach (Light light in lights)
		{
			light.color = colorRef;
		}
		
		if (rayExit != null && autoAdjustRayExit){
			rayExit.transform.localPosition = new Vector3(rayExit.transform.localPosition.x, 0.9f, rayExit.transform.localPosition.z);
		}
		// This runs before buildModel, so it hides only meshes that already exist, not the new
		// model's.
		MeshRenderer[] children = this.gameObject.GetComponentsInChildren<MeshRenderer>();
		foreach (MeshRenderer child in children)
		{
			child.enabled = false;
		}
		buildModel();

		// When hidden, the model's meshes are turned off, but the ray and flares still work.
		if (!ModelIsVisible)
		{
			MeshRenderer[] modelChildren = model.gameObject.GetComponentsInChildren<MeshRenderer>();
			foreach (MeshRenderer child in modelChildren)
			{
				child.enabled = false;
			}
		}
		
	}

	private void buildModel()
	{
		// Horizontal is the default; the vertical and hat types replace the prefab.
		Transform prefab = DSAssets.LevelObjectPrefabs.horizontalBeamer;
		if (beamerType == BEAMER_TYPE.vertical)
		{
			prefab = DSAssets.LevelObjectPrefabs.verticalBeamer;
		}
		if (beamerType == BEAMER_TYPE.hat)
		{
			prefab = DSAssets.LevelObjectPrefabs.hatBeamer;
		}
				
		GE_BeamerModel m = parentRoom.createObj<GE_BeamerModel>(prefab);
		// rayBlocker is in every ray mask used in Update, so beamer models can stop rays.
		m.gameObject.layer = LayerMask.NameToLayer("rayBlocker");
		m.transform.parent = this.transform;
		m.transform.rotation = this.transform.rotation;
		m.LPZ();
		m.y += 0.5f;
		_finalGeoLocalPosition = m.transform.localPosition;

		// With auto adjust on, the model's own exit replaces the configured one, so later ray
		// origins come from the model.
		if (m.rayExit != null && autoAdjustRayExit)
		{
			rayExit = m.rayExit;
		}

		m.hitFlareParent.gameObject.SetActive(false);
		m.frontFlareParent.gameObject.SetActive(false);

		// Blends halfway toward white; a pure red colorRef (1,0,0) gives a flare of (1,0.5,0.5).
		m.hitFlare.setColor(colorRef + (Color.white - colorRef) * 0.5f);
		m.frontFlare.setColor(colorRef + (Color.white - colorRef) * 0.5f);

		materialSwap(m.gameObject);


		model = m;
		_finalGeo = m;

		// Faces a point one unit below its own x, y, z.
		if (beamerType == BEAMER_TYPE.vertical && autoLookAtTarget)
		{
			this.transform.LookAt(new Vector3(x, y-1, z));
		}
	}

	public override void Update ()
	{
		base.Update();

		if (parentRoom != null && parentRoom.roomState == ROOM_STATE.normal){
			_activeTimer += MGTime.deltaTime;
		}

		if (parentRoom == null){
			Debug.Log("### no parent room set");
			return;
		}
		
		GE_PlayerBase target;

		// With no target color set, the beamer targets a player whose color differs from its own;
		// otherwise it targets only the player of that color.
		if(targetColor == INTERACTION_COLOR.none)
		{
			target = parentRoom.getPlayerNotMatchingColor(interactionColor);
		}else{
			target = parentRoom.getPlayerByColor(targetColor);
		}
		
		if (beamerType == BEAMER_TYPE.hat)
		{
            // The wearer is looked up once, as the player of the beamer's own color, then cached;
            // the hat follows 0.5 above that player each frame.
            if(_hatParent == null)
            {
                _hatParent = parentRoom.getPlayerByColor(interactionColor);
            }
			if (_hatParent != null){
                transform.position = _hatParent.transform.position + new Vector3(0, 0.5f, 0);
			}
		}

		
		bool _hasFireRay = false;
		
		if (target != null)
		{
			// With an override, aiming is done further down, and only while firing.
			if(directionalTargetOverride != null)
			{
			}else if (autoLookAtTarget){
				transform.LookAt (target.transform);
				// Only yaw is kept, so the beamer turns without tilting.
				transform.rotation = Quaternion.Euler (new Vector3 (0f, transform.rotation.eulerAngles.y, 0f));
			}
			
			_deactivationBuffer -= MGTime.deltaTime;

			bool _visible = parentRoom != null && parentRoom.roomState == ROOM_STATE.normal;

			// Fires when triggered, always on, or still inside the buffer, but only after 0.5
			// seconds of normal room time.
			if ((_isTriggered || alwaysOn || _deactivationBuffer > 0) && _activeTimer > 0.5f && _visible)
			{
				if(_isTriggered){
					_deactivationBuffer = 0.2f;	
				}

				// The activate sound plays once on the change from idle to firing, with pitch
				// spread across 0.94 to 1.06.
				if (_activeSoundChecks.ContainsKey(interactionColor) && !_activeSoundChecks[interactionColor])
				{
					MGSoundManager.instance.playSoundByName(UnitySheetsData.Sound.laser_activate, -1, (0.94f + UnityEngine.Random.value * 0.12f));
					_activeSoundChecks[interactionColor] = true;
				}

				model.frontFlareParent.gameObject.SetActive(true);
				model.hitFlareParent.gameObject.SetActive(true);

				model.frontFlare.transform.localScale = Vector3.one * (1.7f + UnityEngine.Random.value);
				model.hitFlare.transform.localScale = Vector3.one * (1f + UnityEngine.Random.value);


				Vector3 attackLocation = target.transform.position;
				switch(beamerType)
				{
					case BEAMER_TYPE.horizontal:
						{
							// A horizontal ray stays level at the exit's height.
							attackLocation.y = rayExit.transform.position.y;
							break;
						}
					case BEAMER_TYPE.vertical:
	                    {
							// A vertical ray points straight down from the exit, to 25 units below
							// the target.
							attackLocation.x = rayExit.transform.position.x;
							attackLocation.z = rayExit.transform.position.z;
							attackLocation.y = target.y - 25;
		                    break;
	                    }
					case BEAMER_TYPE.hat:
						{
							// A hat ray aims at the target shifted up by targetYMod.
							attackLocation.y += targetYMod;
							break;
						}
				}

				// An override target replaces the player position; horizontal beamers keep it at
				// exit height.
				if(directionalTargetOverride)
				{
					attackLocation = directionalTargetOverride.transform.position;
					if (beamerType == BEAMER_TYPE.horizontal)
					{
						attackLocation.y = rayExit.transform.position.y;
					}
					transform.LookAt(attackLocation);
					transform.rotation = Quaternion.Euler(new Vector3(0f, transform.rotation.eulerAngles.y, 0f));
				}

				if(beamerType == BEAMER_TYPE.vertical && autoLookAtTarget){
					model.transform.LookAt(attackLocation);
				}

				Ray ray = new Ray(rayExit.transform.position, (attackLocation - rayExit.transform.position).normalized);
				RaycastHit hit;

				string[] _layers = new string[] { "rayBlocker", "player", "playerRed", "playerBlue", "playerYellow", "playerGreen", "solid" };
				LayerMask _mask = LayerMask.GetMask(_layers);

				// A hat drops its wearer's color layer from the mask, so the ray is not stopped by
				// that player.
				if (beamerType == BEAMER_TYPE.hat)
				{
                    if(interactionColor == INTERACTION_COLOR.red)
                    {
                        string[] _hatIgnoreRed = new string[] { "rayBlocker", "player", "playerBlue", "playerYellow", "playerGreen", "solid" };
                        _mask = LayerMask.GetMask(_hatIgnoreRed);
                    }
                    if (interactionColor == INTERACTION_COLOR.blue)
                    {
                        string[] _hatIgnoreBlue = new string[] { "rayBlocker", "player", "playerRed", "playerYellow", "playerGreen", "solid" };
                        _mask = LayerMask.GetMask(_hatIgnoreBlue);
                    }
                    if (interactionColor == INTERACTION_COLOR.yellow)
                    {
                        string[] _hatIgnoreYellow = new string[] { "rayBlocker", "player", "playerBlue", "playerRed", "playerGreen", "solid" };
                        _mask = LayerMask.GetMask(_hatIgnoreYellow);
                    }
                    if (interactionColor == INTERACTION_COLOR.green)
                    {
                        string[] _hatIgnoreGreen = new string[] { "rayBlocker", "player", "playerBlue", "playerYellow", "playerRed", "solid" };
                        _mask = LayerMask.GetMask(_hatIgnoreGreen);
                    }
                }

				// If the cast misses, the ray still ends at the computed aim point.
				if (Physics.SphereCast(ray, 0.2f, out hit, 10000f, _mask))
				{
					attackLocation = hit.point;

					GE_PlayerBase p = MGTools.findComponentInParentHeirarchy<GE_PlayerBase>(hit.collider.gameObject, parentRoom.gameObject);
					// Only a player whose color differs from the beamer's is harmed.
					if (p != null && p.interactionColor != interactionColor)
					{
						
						// This second cast sees only colored player layers, to find a same-colored
						// player in the beam.
						string[] _blastMask = new string[] { "playerRed", "playerBlue", "playerYellow", "playerGreen" };
						_mask = LayerMask.GetMask(_blastMask);
						
						bool _checkedShield = false;
						// Hats skip the shield check, so their hits always kill.
						if (beamerType != BEAMER_TYPE.hat)
						{
							Debug.DrawLine(ray.origin, ray.origin + (ray.direction * 1000), Color.red);

							RaycastHit shieldHit;
							if(Physics.SphereCast(ray, shieldCheckRadius, out shieldHit, 1000, _mask))
							{
								GE_PlayerBase shieldPlayer = MGTools.findComponentInParentHeirarchy<GE_PlayerBase>(shieldHit.collider.gameObject, parentRoom.gameObject);
								if(shieldPlayer != null && shieldPlayer.interactionColor == interactionColor)
								{
									// The same-colored player shields only when it is nearer to
									// the exit than the first hit.
									if((shieldHit.point - rayExit.transform.position).sqrMagnitude < (hit.point - rayExit.transform.position).sqrMagnitude)
									{
										attackLocation = shieldHit.point;
										_checkedShield = true;
									}
								}
							}
						}

						 

						if (!_checkedShield)
						{
							p.die();	
						}
					}
				}
				model.hitFlareLoc.transform.position = attackLocation;
					
				
				_hasFireRay = true;

				// The line renderer is created on first fire and reused after that.
				if (_lr == null)
				{
					_lr = this.gameObject.AddComponent<LineRenderer>();
					_lr.sharedMaterial = DSAssets.Materials.particleBeamMaterial;
					_lr.SetVertexCount(10);
					_lr.SetWidth(0.3f, 0.3f);
					_lr.SetColors(colorRef, colorRef);
					_lr.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
					_lr.receiveShadows = false;
				}
				_lr.enabled = true;

				_lr.SetWidth(0.3f + UnityEngine.Random.value * 0.3f, 0.3f + UnityEngine.Random.value * 0.3f);

				// One vertex per whole unit of length plus two; a 7.6-unit beam gives 9 vertices.
				int _numVertexCount = 2 + (int)Mathf.Floor((attackLocation - rayExit.transform.position).magnitude);

				_lr.SetVertexCount(_numVertexCount);


				for (int i = 0; i < _numVertexCount; i++)
				{
					// Vertex 0 sits at the exit; vertex i>0 sits at fraction (i+1)/n, so with n=9
					// the second vertex is at 2/9 and the last is at the end.
					Vector3 _pos = rayExit.transform.position + (i > 0 ? (attackLocation - rayExit.transform.position) * ((i + 1.0f) / _numVertexCount) : Vector3.zero);
					// Only interior vertices are offset by MathLib.rsplit scaled by 0.25, so both
					// ends stay fixed.
					if (i > 0 && i < _numVertexCount - 1)
					{
						_pos.x += MathLib.rsplit * 0.25f;
						_pos.z += MathLib.rsplit * 0.25f;
					}
					_lr.SetPosition(i, _pos);
				}
			}else{
				// The deactivate sound plays once, on the change from firing back to idle.
				if(_activeSoundChecks.ContainsKey(interactionColor) && _activeSoundChecks[interactionColor] == true)
				{
					MGSoundManager.instance.playSoundByName(UnitySheetsData.Sound.laser_deactivate, -1, (0.94f + UnityEngine.Random.value * 0.12f));

					_activeSoundChecks[interactionColor] = false;
				}
			}
		}

		// Covers both a missing target and unmet firing conditions.
		if (!_hasFireRay)
		{
			model.frontFlareParent.gameObject.SetActive(false);
			model.hitFlareParent.gameObject.SetActive(false);

			if(_lr != null){
				_lr.enabled = false;	
			}
			
		}
	}

	void OnDrawGizmos()
	{
		setGizmoColor(INTERACTION_COLOR.none);

		// The preview aims 2.5 units ahead, at exit height for horizontal beamers, unless an
		// override target is set.
		Vector3 _gizmoTarget = transform.position + transform.forward * 2.5f;

		if (rayExit != null && beamerType == BEAMER_TYPE.horizontal)
		{
				_gizmoTarget.y = rayExit.transform.position.y;
		}
		
		if(directionalTargetOverride != null)
		{
			_gizmoTarget = directionalTargetOverride.transform.position;
			if (beamerType == BEAMER_TYPE.horizontal)
			{
				_gizmoTarget.y = rayExit.transform.position.y;
			}
		}

		// The exit sphere, body cube and line are drawn only when a ray exit is assigned.
		if(rayExit)
		{
			Gizmos.DrawWireSphere(rayExit.transform.position, 0.1f);
			Gizmos.DrawCube(transform.position + new Vector3(0, 0, 0), Vector3.one * 0.5f);
			Gizmos.DrawLine(rayExit.transform.position, _gizmoTarget);	
		}
		
		setGizmoColor(targetColor);
		Gizmos.DrawWireSphere(_gizmoTarget, 0.1f);
	}

}
