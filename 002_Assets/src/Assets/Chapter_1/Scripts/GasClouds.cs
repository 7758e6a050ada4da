using UnityEngine;
using System.Collections.Generic;

public class GasClouds : MonoBehaviour {

	//the gas triggers of the clouds (tag "gas"), the hero loses energy in them
	private List<Collider2D> gasColliders;

	void Awake () {
		gasColliders = new List<Collider2D>();
		foreach( Collider2D gasCollider in GetComponentsInChildren<Collider2D>( true ) ) {
			if( gasCollider.CompareTag( "gas" ) ) {
				gasColliders.Add( gasCollider );
			}
		}
	}

	public void GasActive( bool condition ) {
		for( int i = 0; i < gasColliders.Count; i++ ) {
			gasColliders[ i ].enabled = condition;
		}
	}
}
