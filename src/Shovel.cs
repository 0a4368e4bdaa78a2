/*
 * Tracks how much dirt the excavator shovel holds from its z rotation. Leaving a valid pile
 * trigger measures the angle swept since entry and turns it into a load from 0 to about 1. It then
 * shows DirtTaken and advances that pile one step. While loaded, Update empties the load once the
 * shovel is tipped past 50 degrees. OnTriggerEnter must run before OnTriggerExit for the sweep to
 * be measured.
 */
using UnityEngine;

public class Shovel : MonoBehaviour
{

    public ConstructionMaterialType[] AcceptedTypes;
    public CraneArm DirtTaken;

    public ParticleSystem FallingDirt;

    private float initialDeviation = 0;
    private float finalDeviation = 0;
    private float load = 0;

    /// <summary>
    /// Set when a scoop leaves the pile, cleared when the load runs out in Update.
    /// </summary>
    private bool isCharged;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (isCharged)
        {
            // Euler angles come back as 0..360. Subtracting 360 above 180 makes them signed, so
            // 350 becomes -10.
            float rotation = transform.rotation.eulerAngles.z;
            if (rotation > 180.0f)
                rotation -= 360.0f;

            if (rotation > 50)
            {
                FallingDirt.Play();
                // At 1/5 per second, a full load of 1 empties in 5 seconds of tipping.
                load -= Time.deltaTime / 5.0f;
                DirtTaken.MoveArm(load);
                if (load < 0)
                {
                    load = 0;
                    isCharged = false;
                    FallingDirt.Stop();
                    DirtTaken.gameObject.SetActive(false);
                }
            }
        }
    }

    private void OnTriggerEnter(Collider col)
    {
        if (IsValid(col.tag))
        {
            initialDeviation = transform.rotation.eulerAngles.z;
            // Converted to -180..180 as in OnTriggerExit, then clamped so an entry tipped upwards counts from 0.
            if (initialDeviation > 180.0f)
                initialDeviation -= 360.0f;
            initialDeviation = Mathf.Clamp(initialDeviation, -180, 0);
        }
    }

    private void OnTriggerExit(Collider col)
    {
        if (IsValid(col.tag))
        {
            finalDeviation = transform.rotation.eulerAngles.z;
            if (finalDeviation > 180.0f)
                finalDeviation -= 360.0f;
            // The load is the swept angle over 60 degrees. Entering at -40 and leaving at 10 gives
            // 50/60 ≈ 0.83, and a sweep larger than 60 gives more than 1.
            float dif = Mathf.Abs(initialDeviation - finalDeviation);
            load = dif / 60.0f;
            // A scoop that leaves already tipped to 50 degrees or more counts as spilled and takes
            // nothing.
            if (finalDeviation >= 50)
            {
                load = 0;
            }
            else
            {
                isCharged = true;
                DirtTaken.gameObject.SetActive(true);
                DirtTaken.MoveArm(load);

                //take stuff from pile
                DirtMountain dirt = col.GetComponent<DirtMountain>();
                // Each filled scoop moves the pile one of its DirtMountain stages.
                dirt.NextStep();
            }
        }
    }

    /// <summary>
    /// Accepts only the tags that name one of AcceptedTypes.
    /// </summary>
    bool IsValid(string tag)
    {
        bool ok = false;

        // A tag matches when it equals an accepted enum value's name. An empty array accepts
        // nothing.
        foreach (var v in AcceptedTypes)
        {
            if (tag == v.ToString())
            {
                ok = true;
                break;
            }
        }
        return ok;
    }


}
