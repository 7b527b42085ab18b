/*
 * An animator state behaviour that adds nothing to its base class.
 */
using UnityEngine;

public class LoadScene : StateMachineBehaviour {
	
}
