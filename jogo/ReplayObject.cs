/*
 * Holds one replay sample: a position and rotation for the main body and for each of the FL, FR,
 * BL and BR parts, all filled at once by Assign.
 */
using UnityEngine;
public class ReplayObject {
	public Vector3 p;
	public Vector3 pFL;
	public Vector3 pFR;
	public Vector3 pBL;
	public Vector3 pBR;
	
	public Quaternion r;
	public Quaternion rFL;
	public Quaternion rFR;
	public Quaternion rBL;
	public Quaternion rBR;

	public void Assign(	Vector3 p, Quaternion r, 
						Vector3 pFL, Quaternion rFL, 
						Vector3 pFR, Quaternion rFR, 
						Vector3 pBL, Quaternion rBL, 
						Vector3 pBR, Quaternion rBR)
	{
		this.p = p;
		this.r = r;
		
		this.pFL = pFL;
		this.rFL = rFL;

		this.pFR = pFR;
		this.rFR = rFR;
		
		this.pBL = pBL;
		this.rBL = rBL;
		
		this.pBR = pBR;
		this.rBR = rBR;
	}
}
