/*
 * Each fixed step aims the sting at a point just below the hero and rebuilds the tail rope. The
 * last two joints are pinned to the two tail start points, the middle joints are spread on the
 * straight line toward the sting, and each joint's first child is offset sideways by a
 * distance-based bend plus a time-varying wave. FixedUpdate needs ropeJoints, which Main fills.
 */
using UnityEngine;
using myClasses;

public class FearSting : MonoBehaviour 
{
	private Transform thisTransform;
	public GameObject fearSting;
	public Transform tailStartPoint1;
	public Transform tailStartPoint2;
	public Rope tailRope;
	private Transform[] ropeJoints;

	// Approximate distance when the tailstart is in the middle of the fear
	public float normalStraightDistanceToSyringe;

	public float jointsPositionZ = -1;
	public float stingOffsetY = -0.5f;

	public float sineQuotient = 2;
	public float sineFactor = 2;

	void Main()
	{
		thisTransform = transform;

		ropeJoints = ArrayManager.GetChildrenTransforms(tailRope.gameObject.transform, true, false);
	}

	/// <summary>
	/// The diff points from the target to the sting, so the sting's local x axis ends up aligned
	/// with that direction, rotated about z only.
	/// </summary>
	private void LookAt(Vector3 position)
	{
		Vector3 diff = fearSting.transform.position - position;
		float atan2 = Mathf.Atan2(diff.y, diff.x);
		float angle = atan2 * Mathf.Rad2Deg;

		fearSting.transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
	}

	private void FixedUpdate()
	{
		// Aiming is skipped when there is no hero or the hero sits exactly on the sting.
		if(World.hero && World.hero.transform.position != fearSting.transform.position)
		{
			LookAt(new Vector3(World.hero.transform.position.x, World.hero.transform.position.y + stingOffsetY, World.hero.transform.position.z));
		}
	

		int ropeJointsLength = ropeJoints.Length;

		#region start tail section

		Vector3 normalVectorToSyringe = (tailStartPoint1.position - fearSting.transform.position);
		float distanceToSyringe = Vector3.Distance(tailStartPoint1.position, fearSting.transform.position);

		// The last two rope joints are pinned to the start points; the loop below leaves them, and
		// joints 0 and 1, untouched.
		ropeJoints[ropeJointsLength - 1].position = new Vector3(tailStartPoint1.position.x, tailStartPoint1.position.y, jointsPositionZ);
		ropeJoints[ropeJointsLength - 2].position = new Vector3(tailStartPoint2.position.x, tailStartPoint2.position.y, jointsPositionZ);
		#endregion
		#region middle tail section


		// 0.7937f = growth rate, 24 is max distance, 9 is bending end, 3 is min distance
		// calculate current bending depend to the distance between fear sting and tailStart
		float currentNormalBending = Mathf.Log(distanceToSyringe / 24) / Mathf.Log(0.7937f);
		// Because 0.7937 cubed is about 0.5, each halving of the distance adds 3: 24 gives 0, 12
		// gives 3, 6 gives 6 and 3 gives 9, and the clamps hold these ends outside that range.
		if(distanceToSyringe > 24)
		{
			currentNormalBending = 0;
		}

		if(distanceToSyringe < 3)
		{
			currentNormalBending = 9;
		}

		// Shrinks as the tail lengthens, for example half as large at distance 4 as at distance 2.
		float currentSineBending = Mathf.Cos(Time.time / sineQuotient) * sineFactor / distanceToSyringe;

		for(int i = 2; i < ropeJointsLength - 2; i++)
		{
			Transform joint = ropeJoints[i];
			Vector3 prvJointPos = joint.position;

			// With 10 joints, i = 2 sits 0.8 of the way from the first start point toward the
			// sting.
			float normalVectorPoints = (float)(ropeJointsLength - i) / ropeJointsLength;

			Vector3 pos = tailStartPoint1.position - normalVectorToSyringe * normalVectorPoints;
			joint.position = new Vector3(pos.x, pos.y, jointsPositionZ);

			// direction and roation depend to the next next joint
			joint.LookAt(ropeJoints[i-1].position);

			// bending
			if(joint.childCount > 0)
			{
				// Both bends flip sign at every even-indexed joint that has a child, so with all
				// children present the sign runs negative, negative, positive, positive from i =
				// 2.
				if(i % 2 == 0)
				{
					currentSineBending *= -1;
					currentNormalBending *= -1;
				}

				joint.GetChild(0).localPosition = new Vector3(joint.GetChild(0).localPosition.x, currentNormalBending, joint.GetChild(0).localPosition.z);

				Vector3 childLocalPosition = joint.GetChild(0).localPosition;

				joint.GetChild(0).localPosition = new Vector3(childLocalPosition.x, childLocalPosition.y + currentSineBending, childLocalPosition.z);
			}
		}
		#endregion
	}
}
