/*
 * Base for level objects. It holds a colour tag, the timing for the intro slide-in, and two tables
 * of handlers for collisions and triggers. roomLink empties the tables, and handlers are then
 * registered by the other object's exact runtime type. Unity's physics callbacks find the touching
 * object's GE_BaseLevelObject and call the handler stored for its type. setIntroTiming staggers
 * each object's start by its distance from the room midpoint, and evalIntroPosition slides
 * _finalGeo in along that direction. triggerObj sets a flag that lasts only a few frames, while
 * triggerPermanent keeps it set for good.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class GE_BaseLevelObject : MGObjectContainer {

	public INTERACTION_COLOR interactionColor;

	protected MGBaseObject 	_finalGeo;
	/// <summary>
	/// Resting local position of _finalGeo; the intro offset is measured from here.
	/// </summary>
	protected Vector3		_finalGeoLocalPosition;

	protected float			_introDelay = 0f;
	protected float			_introDuration = 1f;
	protected float			_introP = 0f;
	/// <summary>
	/// Straight down until setIntroTiming replaces it.
	/// </summary>
	protected Vector3		_introDirection = new Vector3(0f, -1f, 0f);

	[HideInInspector] 
	public 	GE_DeathRoom 	parentRoom;

	[HideInInspector] 
	public 	GE_Telepad 		lastTeleporterInContact;

	public string triggerTag = string.Empty;

	/// <summary>
	/// Frames left before a triggerObj call lapses; Update lowers it every frame, even when nothing
	/// is triggered.
	/// </summary>
	protected 	int				_triggerBuffer = 0;
	protected 	bool 			_isTriggered = false;
	/// <summary>
	/// Keys are exact runtime types, so a subclass of a registered type finds no handler.
	/// </summary>
	protected 	Dictionary< Type, Action< GE_BaseLevelObject, GE_BaseLevelObject, ContactPoint > > 	_collisionTypes = new Dictionary< Type, Action< GE_BaseLevelObject, GE_BaseLevelObject, ContactPoint > >();
	protected 	Dictionary< Type, Action< GE_BaseLevelObject, GE_BaseLevelObject > > 	_triggerTypes = new Dictionary< Type, Action< GE_BaseLevelObject, GE_BaseLevelObject > >();

	/// <summary>
	/// Cleared by triggerPermanent; nothing here sets it back to true.
	/// </summary>
	protected 	bool			_willAutoDeTrigger = true;

	float _distanceCheck = 0.75f;

	/// <summary>
	/// Swaps in empty tables, which drops every earlier registration, so overrides must register
	/// their handlers after calling this.
	/// </summary>
	public virtual void roomLink()
	{
		// need to re-declare in case alternate objects are accidentally deleted
		_collisionTypes 	= new Dictionary< Type, Action< GE_BaseLevelObject, GE_BaseLevelObject, ContactPoint > >();
		_triggerTypes		= new Dictionary< Type, Action< GE_BaseLevelObject, GE_BaseLevelObject> >();
	}

	/// <summary>
	/// The slide axis is whichever of x or y is larger in the offset from the midpoint. Example:
	/// the object is at (3,4,0), the midpoint is the origin, roomSpan has length 20 and inDuration
	/// is 2. Since |4| &gt; |3| the direction becomes (0,1,0). span = 5/10 = 0.5, the duration is
	/// 0.4 and the delay is (2-0.4)*0.5 = 0.8.
	/// </summary>
	public void setIntroTiming( float inDuration, Vector3 inMidPointVector, Vector3 roomSpan)
	{
		_introDirection = transform.position - inMidPointVector;
		_introDirection.z = 0;
		if(Mathf.Abs(_introDirection.x) > Mathf.Abs(_introDirection.y) )
		{
			_introDirection.y = 0;
		}
		else
		{
			_introDirection.x = 0;
		}
		
		// Equals 1 at half the room span from the midpoint and grows beyond 1 farther out, so
		// outer objects start later.
		float span = (transform.position - inMidPointVector).magnitude / (roomSpan.magnitude * 0.5f);
		float durationNormalization		= inDuration * 0.2f;

		_introDelay		= (inDuration - durationNormalization) * span;
		_introDuration	= durationNormalization;

		_introDirection		= _introDirection.normalized;
		
		// An object at the midpoint normalizes to a zero vector, so it falls back to sliding in
		// from below.
		if(_introDirection.sqrMagnitude == 0f)
		{
			_introDirection.y = -1f;
		}
	}

	public virtual void evalIntroPosition( float t )
	{
		if(_finalGeo != null)
		{
			// Progress is not clamped. With delay 0.8 and duration 0.4: t=1.0 gives 0.5, t≤0.8
			// gives 0, and t=1.6 gives 2.
			_introP = t > _introDelay && _introDuration > 0f ? ( t - _introDelay) / _introDuration : 0f;
			// The offset is 50 units along _introDirection times (1 minus the curve value), so the
			// geometry rests at _finalGeoLocalPosition wherever the curve reaches 1.
			_finalGeo.transform.localPosition = _finalGeoLocalPosition+ _introDirection * 50f * (1f-DSAssets.DSCurves.easeOutLong.Evaluate( _introP ) ) ;
		}
	}

	public float distanceCheck { get { return _distanceCheck; } }

	public virtual void linkPlayer()
	{

	}

	public virtual void walkOn()
	{

	}

	/// <summary>
	/// Returns a DSColors tint for red, blue, yellow and green, white for none and any, and black
	/// for any other value.
	/// </summary>
	public Color colorRef { get { 

			if(DSAssets.instance != null ) {

				switch(interactionColor)
				{
				case INTERACTION_COLOR.red:
					return DSColors.Red;
				case INTERACTION_COLOR.blue:
					return DSColors.Blue;
				case INTERACTION_COLOR.yellow:
					return DSColors.Yellow;
				case INTERACTION_COLOR.green:
					return DSColors.Green;
				case INTERACTION_COLOR.none:
					return Color.white;
				case INTERACTION_COLOR.any:
					return Color.white;
				}
			}

			switch(interactionColor)
			{
					case INTERACTION_COLOR.red:
						return DSColors.Red;
					case INTERACTION_COLOR.blue:
						return DSColors.Blue;
					case INTERACTION_COLOR.yellow:
						return DSColors.Yellow;
					case INTERACTION_COLOR.green:
						return DSColors.Green;
					case INTERACTION_COLOR.none:
						return Color.white;
					case INTERACTION_COLOR.any:
						return Color.white;
			}

			return Color.black;
		} 
	}

	/// <summary>
	/// Red objects keep their materials. For every other object, each child renderer gets a cached
	/// recoloured copy, looked up by material name plus colour. If no copy exists, it is built
	/// here, tinted with colorRef, and stored. DSAssets.instance must exist. Assigning through
	/// sharedMaterial avoids Unity creating a per-renderer instance.
	/// </summary>
	public void materialSwap( GameObject rootSearchObj  )
	{
		if(interactionColor != INTERACTION_COLOR.red)
		{
			MeshRenderer[] mrs = rootSearchObj.GetComponentsInChildren< MeshRenderer >();
			foreach(MeshRenderer mr in mrs)
			{
				
				if( DSAssets.instance.getDynamicMaterial( mr.sharedMaterial.name + interactionColor) )
				{
					mr.sharedMaterial = DSAssets.instance.getDynamicMaterial( mr.sharedMaterial.name + interactionColor);
				}
				else
				{
					Material m = new Material( mr.sharedMaterial);
					m.SetFloat( "_RecolorFactor", 1.25f);
					m.SetFloat( "_CoolGrade", 0f);
					m.SetColor( "_RecolorTarget", colorRef);
					mr.sharedMaterial = m;
					DSAssets.instance.addDynamicMaterial( m.name + interactionColor, m);
				}
			}
		}
	}
	

	/// <summary>
	/// Trace: the buffer is set to 5. Update checks it before decrementing, seeing 5, 4, 3, 2, 1, 0
	/// and then -1, so the flag survives six Updates and is cleared on the seventh unless triggered
	/// again.
	/// </summary>
	public virtual void triggerObj()
	{
		_isTriggered = true;
		_triggerBuffer = 5;
	}

	/// <summary>
	/// The buffer is left alone; Update simply stops clearing the flag.
	/// </summary>
	public virtual void triggerPermanent()
	{
		_isTriggered = true;
		_willAutoDeTrigger = false;
	}

	/// <summary>
	/// Dictionary.Add throws if the type already has a handler, so each type holds one handler
	/// until roomLink empties the table.
	/// </summary>
	public void registerCollisionType(Type inType, Action< GE_BaseLevelObject, GE_BaseLevelObject, ContactPoint > inMethod )
	{
		_collisionTypes.Add( inType, inMethod );
	}

	public virtual void OnCollisionEnter(Collision col)
	{
		if(_collisionTypes == null) 
			return;

		if(_collisionTypes.Count > 0)
		{
			// The handler runs once per contact point, so one collision with three contacts calls
			// it three times.
			for(int i = 0; i < col.contacts.Length; i++)
			{
				// slow, but type-sensitive
				GE_BaseLevelObject ro = col.gameObject.GetComponent< GE_BaseLevelObject>();
				if(ro != null)
				{
					if(_collisionTypes.ContainsKey( ro.GetType() ) )
					{
						_collisionTypes[ ro.GetType() ]( this, ro, col.contacts[i] );
					}
				}
			}
		}
	}

	public virtual void OnCollisionStay(Collision col)
	{
		if(_collisionTypes == null) 
			return;

		if(_collisionTypes.Count > 0)
		{
			// slow, but type-sensitive
			GE_BaseLevelObject other = col.gameObject.GetComponent< GE_BaseLevelObject>();
			if(other != null)
			{
				Type otherType = other.GetType();
				if(_collisionTypes.ContainsKey( otherType ) )
				{
					// Runs once per physics step while touching, passing only the first contact.
					_collisionTypes[ otherType ]( this, other, col.contacts[0] );
				}
			}	
		}
	}

	public void registerTriggerType(Type inType, Action< GE_BaseLevelObject, GE_BaseLevelObject > inMethod )
	{
		_triggerTypes.Add( inType, inMethod );
	}

	public virtual void OnTriggerEnter(Collider other) 
	{
		if(_triggerTypes != null) {
			// Scans every entry, but because keys are unique, at most one handler runs per call.
			foreach( KeyValuePair< Type, Action< GE_BaseLevelObject, GE_BaseLevelObject > > kvp in _triggerTypes)
			{
				GE_BaseLevelObject ro = other.gameObject.GetComponent< GE_BaseLevelObject>();
				if(ro != null)
				{
					if(kvp.Key == ro.GetType())
					{
						kvp.Value( this, ro );
					}
				}	
			}
		}
	}

	/// <summary>
	/// Same dispatch as OnTriggerEnter, repeated on each physics step the overlap lasts.
	/// </summary>
	public virtual void OnTriggerStay ( Collider other )
	{
		if(_triggerTypes != null)
		{
			foreach( KeyValuePair< Type, Action< GE_BaseLevelObject, GE_BaseLevelObject > > kvp in _triggerTypes)
			{
				GE_BaseLevelObject ro = other.gameObject.GetComponent< GE_BaseLevelObject>();
				if(ro != null)
				{
					if(kvp.Key == ro.GetType())
					{
						kvp.Value( this, ro );
					}
				}	
			}
		}
	}

	/// <summary>
	/// Passing none, the default, means use this object's own colour, so none cannot force white.
	/// An object whose colour is none or any draws in white.
	/// </summary>
	protected void setGizmoColor( INTERACTION_COLOR overrideIC = INTERACTION_COLOR.none)
	{
		INTERACTION_COLOR useIC = interactionColor;
		if(overrideIC != INTERACTION_COLOR.none)
		{
			useIC = overrideIC;
		}

		switch(useIC)
		{
		case INTERACTION_COLOR.red:
			Gizmos.color = Color.red;
			break;
		case INTERACTION_COLOR.blue:
			Gizmos.color = Color.blue + Color.white * 0.2f;
			break;
		case INTERACTION_COLOR.yellow:
			Gizmos.color = Color.yellow;
			break;
		case INTERACTION_COLOR.green:
			Gizmos.color = Color.green;
			break;
		default:
			Gizmos.color = Color.white;
			break;
		}
				}

	public void drawErrorGizmo()
				{
		setGizmoColor();
		// A small cube with a taller bar above it, both tinted by the colour tag.
		Gizmos.DrawCube( transform.position + new Vector3(0f, 0.75f, 0f), Vector3.one * 0.2f);
		Gizmos.DrawCube( transform.position + new Vector3(0f, 1.5f, 0f), new Vector3(0.2f, 0.8f, 0.2f));
	}


	public override void Update ()
	{
		base.Update();

		// The flag is cleared only once the buffer is negative and auto-detrigger is still on.
		if(_triggerBuffer < 0 && _willAutoDeTrigger)
		{
			_isTriggered = false;
		}

		_triggerBuffer--;
	}


}
