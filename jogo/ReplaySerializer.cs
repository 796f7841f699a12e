/*
 * Converts replay records to and from raw bytes, and raw bytes to and from hex text. Each record
 * is a fixed 140-byte block. It holds five position/rotation pairs, each a Vector3 of three floats
 * and a Quaternion of four, at 4 bytes per float. The two writers lay blocks out in the same field
 * order that the reader consumes them. So bytes from either writer can be decoded with
 * ReplayObjectArrayFromByteArray, and the hex helpers can carry those bytes as text.
 */
using UnityEngine;
using System.IO;


public class ReplaySerializer : MonoBehaviour{

	/// <summary>
	/// Each byte becomes exactly two lowercase hex digits: base-16 Convert.ToString turns 10 into
	/// "a", and PadLeft with the char '0' makes it "0a". The output is therefore twice the input
	/// length, and an empty array gives an empty string.
	/// </summary>
	public static string ByteArrayToHexString(byte[] input)
	{
		string output = "";
		for (int i = 0; i < input.Length; i++)
		{
			output += (System.Convert.ToString(input[i], 16)).PadLeft(2,"0"[0]);
		}
		return output;
	}
	
	/// <summary>
	/// Reads two characters per byte, so "0aff" gives {10, 255}. An odd length drops the last
	/// character because Length/2 rounds down. A pair that is not hex makes Convert.ToByte throw.
	/// </summary>
	public static byte[] HexStringToByteArray(string input)
	{
		byte[] output = new byte[input.Length/2];
		for (int i = 0; i < output.Length; i++)
		{
			output[i] = System.Convert.ToByte(input.Substring(2*i, 2), 16);
		}
		return output;
	}
	
	/// <summary>
	/// Decodes the whole array, the same as passing offset 0 and the full length.
	/// </summary>
	public static ReplayObject[] ReplayObjectArrayFromByteArray(byte[] input)
	{
		return ReplayObjectArrayFromByteArray(input, 0, input.Length);
	}
	
	/// <summary>
	/// Reads records only from the slice of count bytes starting at offset. The MemoryStream
	/// constructor throws if that range runs past the end of the array.
	/// </summary>
	public static ReplayObject[] ReplayObjectArrayFromByteArray(byte[] input, int offset, int count)
	{
		MemoryStream MS = new MemoryStream(input, offset, count);
		ReplayObject ROout;
		Vector3 p, pFL, pFR, pBL, pBR;
		Quaternion r, rFL, rFR, rBL, rBR;
		// These four 4-byte buffers are reused for every float component. Each Read overwrites
		// them just before BitConverter turns them into a float in the machine's byte order.
		byte[] p0 = new byte[4];
		byte[] p1 = new byte[4];
		byte[] p2 = new byte[4];
		byte[] pw = new byte[4];
		
		// Integer division drops any partial record: count 300 gives 2 records of 140 bytes, and
		// the last 20 bytes are never read.
		int ROcount = count/140;
		ReplayObject[] ROarrayOut = new ReplayObject[ROcount];
		
		// Within a record the read order must match the writers exactly: the main position x, y, z
		// and rotation x, y, z, w, then the same pair for FL, FR, BL and BR in that order.
		for (int i = 0; i < ROcount; i++){
			ROout = new ReplayObject();
			MS.Read(p0, 0, 4);
			MS.Read(p1, 0, 4);
			MS.Read(p2, 0, 4);
			p = new Vector3(System.BitConverter.ToSingle(p0, 0), System.BitConverter.ToSingle(p1, 0), System.BitConverter.ToSingle(p2, 0));
			MS.Read(p0, 0, 4);
			MS.Read(p1, 0, 4);
			MS.Read(p2, 0, 4);
			MS.Read(pw, 0, 4);
			// Quaternion's constructor takes x, y, z, w, which matches the order in which the
			// writers emit r.x through r.w.
			r = new Quaternion(System.BitConverter.ToSingle(p0, 0), System.BitConverter.ToSingle(p1, 0), System.BitConverter.ToSingle(p2, 0), System.BitConverter.ToSingle(pw, 0));
			
			MS.Read(p0, 0, 4);
			MS.Read(p1, 0, 4);
			MS.Read(p2, 0, 4);
			pFL = new Vector3(System.BitConverter.ToSingle(p0, 0), System.BitConverter.ToSingle(p1, 0), System.BitConverter.ToSingle(p2, 0));
			MS.Read(p0, 0, 4);
			MS.Read(p1, 0, 4);
			MS.Read(p2, 0, 4);
			MS.Read(pw, 0, 4);
			rFL = new Quaternion(System.BitConverter.ToSingle(p0, 0), System.BitConverter.ToSingle(p1, 0), System.BitConverter.ToSingle(p2, 0), System.BitConverter.ToSingle(pw, 0));
			
			MS.Read(p0, 0, 4);
			MS.Read(p1, 0, 4);
			MS.Read(p2, 0, 4);
			pFR = new Vector3(System.BitConverter.ToSingle(p0, 0), System.BitConverter.ToSingle(p1, 0), System.BitConverter.ToSingle(p2, 0));
			MS.Read(p0, 0, 4);
			MS.Read(p1, 0, 4);
			MS.Read(p2, 0, 4);
			MS.Read(pw, 0, 4);
			rFR = new Quaternion(System.BitConverter.ToSingle(p0, 0), System.BitConverter.ToSingle(p1, 0), System.BitConverter.ToSingle(p2, 0), System.BitConverter.ToSingle(pw, 0));
			
			MS.Read(p0, 0, 4);
			MS.Read(p1, 0, 4);
			MS.Read(p2, 0, 4);
			pBL = new Vector3(System.BitConverter.ToSingle(p0, 0), System.BitConverter.ToSingle(p1, 0), System.BitConverter.ToSingle(p2, 0));
			MS.Read(p0, 0, 4);
			MS.Read(p1, 0, 4);
			MS.Read(p2, 0, 4);
			MS.Read(pw, 0, 4);
			rBL = new Quaternion(System.BitConverter.ToSingle(p0, 0), System.BitConverter.ToSingle(p1, 0), System.BitConverter.ToSingle(p2, 0), System.BitConverter.ToSingle(pw, 0));
			
			MS.Read(p0, 0, 4);
			MS.Read(p1, 0, 4);
			MS.Read(p2, 0, 4);
			pBR = new Vector3(System.BitConverter.ToSingle(p0, 0), System.BitConverter.ToSingle(p1, 0), System.BitConverter.ToSingle(p2, 0));
			MS.Read(p0, 0, 4);
			MS.Read(p1, 0, 4);
			MS.Read(p2, 0, 4);
			MS.Read(pw, 0, 4);
			rBR = new Quaternion(System.BitConverter.ToSingle(p0, 0), System.BitConverter.ToSingle(p1, 0), System.BitConverter.ToSingle(p2, 0), System.BitConverter.ToSingle(pw, 0));
			// The ten decoded values go to Assign in the same order they were read from the block.
			ROout.Assign(p, r, pFL, rFL, pFR, rFR, pBL, rBL, pBR, rBR);
			ROarrayOut[i] = ROout;
		}
		
		return ROarrayOut;
	}
	
	/// <summary>
	/// Appends one 140-byte block per object in the same layout as ReplayObjectToByteArray, so n
	/// objects give 140 * n bytes and an empty array gives an empty result.
	/// </summary>
	public static byte[] ReplayObjectArrayToByteArray(ReplayObject[] msg)
	{
		MemoryStream MS = new MemoryStream();
		for(int i = 0; i < msg.Length; i++){
			// GetBytes on a float returns 4 bytes in the machine's byte order, and the reader
			// decodes in that order too. Bytes produced on a machine with the other byte order
			// would therefore read back as different values.
			MS.Write(System.BitConverter.GetBytes(msg[i].p.x), 0, 4);
			MS.Write(System.BitConverter.GetBytes(msg[i].p.y), 0, 4);
			MS.Write(System.BitConverter.GetBytes(msg[i].p.z), 0, 4);
			MS.Write(System.BitConverter.GetBytes(msg[i].r.x), 0, 4);
			MS.Write(System.BitConverter.GetBytes(msg[i].r.y), 0, 4);
			MS.Write(System.BitConverter.GetBytes(msg[i].r.z), 0, 4);
			MS.Write(System.BitConverter.GetBytes(msg[i].r.w), 0, 4);
			
			MS.Write(System.BitConverter.GetBytes(msg[i].pFL.x), 0, 4);
			MS.Write(System.BitConverter.GetBytes(msg[i].pFL.y), 0, 4);
			MS.Write(System.BitConverter.GetBytes(msg[i].pFL.z), 0, 4);
			MS.Write(System.BitConverter.GetBytes(msg[i].rFL.x), 0, 4);
			MS.Write(System.BitConverter.GetBytes(msg[i].rFL.y), 0, 4);
			MS.Write(System.BitConverter.GetBytes(msg[i].rFL.z), 0, 4);
			MS.Write(System.BitConverter.GetBytes(msg[i].rFL.w), 0, 4);
			
			MS.Write(System.BitConverter.GetBytes(msg[i].pFR.x), 0, 4);
			MS.Write(System.BitConverter.GetBytes(msg[i].pFR.y), 0, 4);
			MS.Write(System.BitConverter.GetBytes(msg[i].pFR.z), 0, 4);
			MS.Write(System.BitConverter.GetBytes(msg[i].rFR.x), 0, 4);
			MS.Write(System.BitConverter.GetBytes(msg[i].rFR.y), 0, 4);
			MS.Write(System.BitConverter.GetBytes(msg[i].rFR.z), 0, 4);
			MS.Write(System.BitConverter.GetBytes(msg[i].rFR.w), 0, 4);
			
			MS.Write(System.BitConverter.GetBytes(msg[i].pBL.x), 0, 4);
			MS.Write(System.BitConverter.GetBytes(msg[i].pBL.y), 0, 4);
			MS.Write(System.BitConverter.GetBytes(msg[i].pBL.z), 0, 4);
			MS.Write(System.BitConverter.GetBytes(msg[i].rBL.x), 0, 4);
			MS.Write(System.BitConverter.GetBytes(msg[i].rBL.y), 0, 4);
			MS.Write(System.BitConverter.GetBytes(msg[i].rBL.z), 0, 4);
			MS.Write(System.BitConverter.GetBytes(msg[i].rBL.w), 0, 4);
			
			MS.Write(System.BitConverter.GetBytes(msg[i].pBR.x), 0, 4);
			MS.Write(System.BitConverter.GetBytes(msg[i].pBR.y), 0, 4);
			MS.Write(System.BitConverter.GetBytes(msg[i].pBR.z), 0, 4);
			MS.Write(System.BitConverter.GetBytes(msg[i].rBR.x), 0, 4);
			MS.Write(System.BitConverter.GetBytes(msg[i].rBR.y), 0, 4);
			MS.Write(System.BitConverter.GetBytes(msg[i].rBR.z), 0, 4);
			MS.Write(System.BitConverter.GetBytes(msg[i].rBR.w), 0, 4);
		}
		
		return MS.ToArray();
	}
	
	/// <summary>
	/// Writes a single block in the layout the array reader expects, so passing its result to
	/// ReplayObjectArrayFromByteArray yields a one-element array.
	/// </summary>
	public static byte[] ReplayObjectToByteArray(ReplayObject msg)
	{
		MemoryStream MS = new MemoryStream();
		MS.Write(System.BitConverter.GetBytes(msg.p.x), 0, 4);
		MS.Write(System.BitConverter.GetBytes(msg.p.y), 0, 4);
		MS.Write(System.BitConverter.GetBytes(msg.p.z), 0, 4);
		MS.Write(System.BitConverter.GetBytes(msg.r.x), 0, 4);
		MS.Write(System.BitConverter.GetBytes(msg.r.y), 0, 4);
		MS.Write(System.BitConverter.GetBytes(msg.r.z), 0, 4);
		MS.Write(System.BitConverter.GetBytes(msg.r.w), 0, 4);
		
		MS.Write(System.BitConverter.GetBytes(msg.pFL.x), 0, 4);
		MS.Write(System.BitConverter.GetBytes(msg.pFL.y), 0, 4);
		MS.Write(System.BitConverter.GetBytes(msg.pFL.z), 0, 4);
		MS.Write(System.BitConverter.GetBytes(msg.rFL.x), 0, 4);
		MS.Write(System.BitConverter.GetBytes(msg.rFL.y), 0, 4);
		MS.Write(System.BitConverter.GetBytes(msg.rFL.z), 0, 4);
		MS.Write(System.BitConverter.GetBytes(msg.rFL.w), 0, 4);
		
		MS.Write(System.BitConverter.GetBytes(msg.pFR.x), 0, 4);
		MS.Write(System.BitConverter.GetBytes(msg.pFR.y), 0, 4);
		MS.Write(System.BitConverter.GetBytes(msg.pFR.z), 0, 4);
		MS.Write(System.BitConverter.GetBytes(msg.rFR.x), 0, 4);
		MS.Write(System.BitConverter.GetBytes(msg.rFR.y), 0, 4);
		MS.Write(System.BitConverter.GetBytes(msg.rFR.z), 0, 4);
		MS.Write(System.BitConverter.GetBytes(msg.rFR.w), 0, 4);
		
		MS.Write(System.BitConverter.GetBytes(msg.pBL.x), 0, 4);
		MS.Write(System.BitConverter.GetBytes(msg.pBL.y), 0, 4);
		MS.Write(System.BitConverter.GetBytes(msg.pBL.z), 0, 4);
		MS.Write(System.BitConverter.GetBytes(msg.rBL.x), 0, 4);
		MS.Write(System.BitConverter.GetBytes(msg.rBL.y), 0, 4);
		MS.Write(System.BitConverter.GetBytes(msg.rBL.z), 0, 4);
		MS.Write(System.BitConverter.GetBytes(msg.rBL.w), 0, 4);
		
		MS.Write(System.BitConverter.GetBytes(msg.pBR.x), 0, 4);
		MS.Write(System.BitConverter.GetBytes(msg.pBR.y), 0, 4);
		MS.Write(System.BitConverter.GetBytes(msg.pBR.z), 0, 4);
		MS.Write(System.BitConverter.GetBytes(msg.rBR.x), 0, 4);
		MS.Write(System.BitConverter.GetBytes(msg.rBR.y), 0, 4);
		MS.Write(System.BitConverter.GetBytes(msg.rBR.z), 0, 4);
		MS.Write(System.BitConverter.GetBytes(msg.rBR.w), 0, 4);
		
		// ToArray copies only the bytes written, 140 here, rather than the stream's whole internal
		// buffer.
		return MS.ToArray();
	}
}
