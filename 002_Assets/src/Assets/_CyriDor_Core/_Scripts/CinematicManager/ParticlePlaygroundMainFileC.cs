/*
 * Declares the enumerations shared across the ParticlePlayground namespace (sorting, brushes,
 * sources, manipulators, transitions, events, collision, turbulence and threading) plus a delegate
 * type for per-particle event callbacks. No member has an explicit value, so each takes the next
 * int from 0 in declaration order.
 */
using UnityEngine;




namespace ParticlePlayground
{
	//DO NOT CHANGE THE ORDER OF THESE INTS !!!!
	//New entries have to be appended to the end
	public enum SORTINGC { Scrambled, ScrambledLinear, Burst, Linear, Reversed, NearestNeighbor, NearestNeighborReversed, Custom }
	public enum BRUSHDETAILC { Perfect, High, Medium, Low }
	public enum ONDONE { Inactivate, Destroy }
	/// <summary>
	/// Members run from TopLeft = 0 to BottomRight = 8, row by row, so MiddleCenter is 4 and
	/// BottomLeft is 6.
	/// </summary>
	public enum PLAYGROUNDORIGINC { TopLeft, TopCenter, TopRight, MiddleLeft, MiddleCenter, MiddleRight, BottomLeft, BottomCenter, BottomRight }
	public enum TARGETSORTINGC { Scrambled, Linear, Reversed }
	public enum COLORSOURCEC { Source, LifetimeColor, LifetimeColors }
	public enum MANIPULATORTYPEC { None, Attractor, AttractorGravitational, Repellent, Property, Combined, Vortex }
	public enum MANIPULATORSHAPEC { Sphere, Box }
	public enum MANIPULATORPROPERTYTYPEC { None, Color, Velocity, AdditiveVelocity, Size, Target, Death, Attractor, Gravitational, Repellent, LifetimeColor, Vortex, MeshTarget, SkinnedMeshTarget, Turbulence }
	public enum VALUEMETHOD { Constant, RandomBetweenTwoValues }
	public enum VELOCITYBENDINGTYPEC { SourcePosition, ParticleDeltaPosition }
	public enum TRANSITIONTYPEC { Linear, EaseIn, EaseOut }
	public enum MANIPULATORPROPERTYTRANSITIONC { None, Lerp, Linear }
	/// <summary>
	/// Inherit takes 0, which moves Linear, EaseIn and EaseOut to 1, 2 and 3. That is one above
	/// their values in TRANSITIONTYPEC, so casting between the two enums by int does not match
	/// names.
	/// </summary>
	public enum INDIVIDUALTRANSITIONTYPEC { Inherit, Linear, EaseIn, EaseOut }
	public enum OVERFLOWMODEC { SourceTransform, World, SourcePoint }
	public enum EVENTTYPEC { Birth, Death, Collision, Time }
	public enum EVENTINHERITANCEC { User, Particle, Source }
	public enum EVENTBROADCASTC { Target, EventListeners, Both }
	public enum LERPTYPEC { PositionColor, Position, Color }
	public enum TURBULENCETYPE { None, Simplex, Perlin }
	public enum COLLISIONTYPEC { Physics3D, Physics2D }
	public enum PIXELMODEC { Bilinear, Pixel32 }
	public enum SOURCEC { State, Transform, WorldObject, SkinnedWorldObject, Script, Paint, Projection }

	public enum ThreadMethod { NoThreads, OnePerSystem, OneForAll, Automatic }
	public enum ThreadMethodComponent { InsideParticleCalculation, OnePerSystem, OneForAll }
	/// <summary>
	/// Inherit at 0 shifts NoThreads to 1, OnePerSystem to 2 and OneForAll to 3, while ThreadMethod
	/// holds them at 0, 1 and 2.
	/// </summary>
	public enum ThreadMethodLocal { Inherit, NoThreads, OnePerSystem, OneForAll }

	public delegate void OnPlaygroundParticle(PlaygroundEventParticle particle);
}
