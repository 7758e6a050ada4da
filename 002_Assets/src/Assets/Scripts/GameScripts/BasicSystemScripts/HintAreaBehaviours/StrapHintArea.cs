/*
 * Moves the hint system to its next area id when the world's strap starts reporting three trap
 * hits, seen as a false-to-true change between two setups. Until a strap is cached, each setup
 * after the hero has entered the area searches the world's spawn objects for one. Every later
 * setup compares the strap's current state with the one stored last time.
 */
using UnityEngine;
using System.Linq;

public class StrapHintArea : HintArea {

	World world;
	Strap strap;

	bool trapAttackedThreeTimesOld;
	bool trapAttackedThreeTimesNew;

	void Start ()
	{
		this.world = GameObject.FindWithTag("world").GetComponent<World>();
	}

	protected override void AfterHeroControllerSetup ()
	{
		base.AfterHeroControllerSetup ();

		if (this.strap) 
		{
			this.AfterStrapSetup ();
		}
		else if( HeroEnteredHintArea )
		{
			this.world = GameObject.FindWithTag("world").GetComponent<World>();
			GameObject strapObject = world.spawnObjects.First( obj => obj.GetComponent<Strap>() != null );
			this.strap = strapObject.GetComponent <Strap>();
		}
	}

	void AfterStrapSetup ()
	{
		this.trapAttackedThreeTimesOld = this.trapAttackedThreeTimesNew;
		this.trapAttackedThreeTimesNew = this.strap.TrapAttackedThreeTimes;

		if( this.trapAttackedThreeTimesNew && !this.trapAttackedThreeTimesOld ) {
			
			this.theHintSystem.IdOfCurrentHintArea++;
		}
	}
}
