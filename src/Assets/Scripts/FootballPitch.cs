/*
 * Builds hidden marker objects over the pitch at startup. Awake finds the object tagged "Pitch",
 * and CalculateRegions reads its renderer bounds to lay out 18 cubes in a 3-column by 6-row grid
 * under AIRegions. It then places two sets of 30 spheres, in rows of six, under
 * supportRegionsTeamA and supportRegionsTeamB. The three parent objects must be assigned in the
 * Inspector before Awake runs, and the pitch object needs a Renderer.
 */
using UnityEngine;

public class FootballPitch : MonoBehaviour {

    private Transform pitch;
    public Vector3 pitchSize;
    private float pitchHeight;
    private float pitchWidth;

    private float regionHeight;
    private float regionWidth;

    public GameObject AIRegions;
    /// <summary>
    /// Holds the 18 region cubes in creation order, filled row by row, so indices 0–2 form the
    /// first row.
    /// </summary>
    public GameObject[] pitchRegions;

    private float regionRowCount;
    private float regionColumnCount;


    public GameObject supportRegionsTeamA;
    public GameObject supportRegionsTeamB;
    /// <summary>
    /// After CalculateRegions this array holds the team B spheres, because the second support loop
    /// overwrites every team A entry; the team A spheres stay reachable only as children of
    /// supportRegionsTeamA.
    /// </summary>
    public GameObject[] supportSpotRegions;

    void Awake()
    {
        // The sizes must match the loop counts of 30 and 18 below, or the loops throw
        // IndexOutOfRangeException.
        supportSpotRegions = new GameObject[30];
        pitchRegions = new GameObject[18];
        pitch = GameObject.FindWithTag("Pitch").transform;
        CalculateRegions();
    }

    private void CalculateRegions()
    {       
        pitchSize = pitch.GetComponent<Renderer>().bounds.size;
        // The x extent of the bounds is called height and the z extent width; later positions keep
        // this mapping, with region columns along x and rows along z.
        pitchHeight = pitchSize.x;
        pitchWidth = pitchSize.z;

        // Each region spans a third of x and a sixth of z, and the division by ten is undone when
        // positions multiply by 10. Example: bounds x=30, z=60 give 1 and 1, so columns sit 10
        // apart on x and rows 10 apart on z.
        regionHeight = (pitchHeight / 3f) / 10f;
        regionWidth = (pitchWidth / 6f) / 10f;

        for (int regionNumber = 0; regionNumber < 18; regionNumber++)
        {
            pitchRegions[regionNumber] = GameObject.CreatePrimitive(PrimitiveType.Cube);
            pitchRegions[regionNumber].name = "Region_" + regionNumber;
            pitchRegions[regionNumber].transform.localScale = new Vector3(regionHeight, 1f, regionWidth);
            pitchRegions[regionNumber].transform.position = new Vector3(0f, 0.1f, 0f);
            pitchRegions[regionNumber].transform.parent = AIRegions.transform;
            pitchRegions[regionNumber].GetComponent<Renderer>().enabled = false;
            pitchRegions[regionNumber].GetComponent<Collider>().enabled = false;


            // Starts a new row every third cube: cubes 0–2 are row 0, 3–5 row 1, and so on up to
            // 15–17 in row 5.
            if (regionNumber > 0 && (regionNumber % 3) == 0)
            {
                regionRowCount++;
                regionColumnCount = 0;
            }

            // The world position is set after parenting, so it does not depend on where AIRegions
            // sits.
            pitchRegions[regionNumber].transform.position = new Vector3(regionHeight * regionColumnCount * 10f, 0f, regionWidth * regionRowCount * 10f);
            regionColumnCount++;
        }

        // Spot spacing uses the z extent for x and the x extent for z, the reverse of the region
        // grid. Example: a 30 by 60 pitch gives 60/16 = 3.75 between spots on x and 30/8 = 3.75 on
        // z.
        float supportPointX = pitchWidth / 16f;
        float supportPointY = pitchHeight / 8f;
        int tr = 0;
        int tc = 0;

        for (int supportSpot = 0; supportSpot < 30; supportSpot++)
        {
            supportSpotRegions[supportSpot] = GameObject.CreatePrimitive(PrimitiveType.Sphere);
            supportSpotRegions[supportSpot].name = "SupportSpot_" + supportSpot;
            supportSpotRegions[supportSpot].transform.localScale = new Vector3(0.5f, 0f, 0.5f);
            supportSpotRegions[supportSpot].transform.parent = supportRegionsTeamA.transform;
            supportSpotRegions[supportSpot].GetComponent<Renderer>().enabled = false;
            supportSpotRegions[supportSpot].GetComponent<Collider>().enabled = false;


            // Because 0 % 6 is 0, tr becomes 1 on the very first spot, so team A rows run from 1
            // to 5.
            if (supportSpot % 6 == 0)
            {
                tr++;
                tc = 0;
            }

            supportSpotRegions[supportSpot].transform.position = new Vector3(supportPointX * tc, 0.25f, supportPointY * tr);
            tc++;
            
        }
        // Moving the parent after its children are placed shifts every team A spot by the same
        // offset.
        supportRegionsTeamA.transform.position = new Vector3(-1.65f, supportRegionsTeamA.transform.position.y, -7f);

        for (int supportSpot = 0; supportSpot < 30; supportSpot++)
        {
            supportSpotRegions[supportSpot] = GameObject.CreatePrimitive(PrimitiveType.Sphere);
            supportSpotRegions[supportSpot].name = "SupportSpot_" + supportSpot;
            supportSpotRegions[supportSpot].transform.localScale = new Vector3(0.5f, 0f, 0.5f);
            supportSpotRegions[supportSpot].transform.parent = supportRegionsTeamB.transform;
            supportSpotRegions[supportSpot].GetComponent<Collider>().enabled = false;


            // tr and tc carry over from the team A loop, so team B rows continue from 6 to 10.
            if (supportSpot % 6 == 0)
            {
                tr++;
                tc = 0;
            }

            supportSpotRegions[supportSpot].transform.position = new Vector3(supportPointX * tc, 0.25f, supportPointY * tr);
            tc++;
        }
        // Team B's parent goes to z = -2 × the pitch's x extent, with its height taken from team
        // A's parent.
        supportRegionsTeamB.transform.position = new Vector3(-1.65f, supportRegionsTeamA.transform.position.y, -pitchHeight * 2f);
    }
}
