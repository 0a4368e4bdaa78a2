/*
 * When a collider whose tag equals AcceptedType's name enters the trigger, that object is welded
 * to this hook's Rigidbody with a FixedJoint. A joint is added only if the object has none yet.
 */
using UnityEngine;

public class CraneHook : MonoBehaviour
{

    public ConstructionMaterialType AcceptedType;

    private void OnTriggerEnter(Collider col)
    {
        if (col.tag == AcceptedType.ToString())
        {
            FixedJoint joint = col.GetComponent<FixedJoint>();

            if (joint == null)
            {
                joint = col.gameObject.AddComponent<FixedJoint>();
                joint.connectedBody = gameObject.GetComponent<Rigidbody>();
            }
        }
    }

}
