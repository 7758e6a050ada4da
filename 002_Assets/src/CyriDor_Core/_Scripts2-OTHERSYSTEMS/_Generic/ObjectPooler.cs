using UnityEngine;

/* INTERFACE */
public interface IPoolableObject
{
	//SEE EXAMPLES FOR WHAT FUNCTIONS THIS INTERFACE NEEDS TO BE USED FOR
		
	//Method to Clone itself
	IPoolableObject Clone();
		
	//Method to check whether this instance of the object is the master instance or not
	bool IsActive();
		
	//Method to Dispose of the object (irreversibly destroy it)
	void Dispose();

}
