/*
 * Talks to a single score servlet through Unity's WWW class. Static coroutines build a request,
 * poll it frame by frame, and then pass the reply text or bytes, plus an error string, to a
 * delegate supplied by the caller. Write actions (creating and updating a score row, uploading a
 * ghost replay) send POSTs. Their parameters travel as headers, along with a lowercase hex SHA-1
 * digest over those same strings followed by secretKey. Read actions are plain GET queries. Each
 * method is an iterator that does nothing until it is stepped, for example by StartCoroutine.
 */
using System;
using System.Text;
using System.Collections;
using System.IO;
using System.Security.Cryptography;

using UnityEngine;


public class ServerConnection : MonoBehaviour {
	public static string userMail = "";
	
	/// <summary>
	/// Measured in seconds of accumulated Time.deltaTime. A request is abandoned only once this is
	/// exceeded while it still shows no progress.
	/// </summary>
	private static float timeout = 100000000000f;
	private static string secretKey = "SECRET_KEY_PLACEHOLDER";
	public static string servlet = "http://racer.example/Score";
	
	/// <summary>
	/// Decodes the first 8 bytes of a reply as two floats in machine byte order, score first and
	/// interval second. A reply shorter than 8 bytes is logged as an error, and any bytes after the
	/// eighth are ignored.
	/// </summary>
	void ReplayCallback(byte[] res, string err) {
		if(err == null) {
			if(res.Length >= 8) {
				byte[] scoreBytes = new byte[4];
				byte[] intervalBytes = new byte[4];
				MemoryStream tr = new MemoryStream(res, 0, 8);
				
				tr.Read(scoreBytes, 0, 4);
				tr.Read(intervalBytes, 0, 4);
				
				Debug.Log(" score " + BitConverter.ToSingle(scoreBytes, 0) + "| inter: " + BitConverter.ToSingle(intervalBytes, 0));
			} else {
				Debug.Log("ERROR: zoou o barraco");
			}
		} else {
			Debug.Log("ERROR: " + err);
		}
	}
	
	void TesteCallback(string res, string err) {
		if(err == null) {
			Debug.Log(res);
		} else {
			Debug.Log("ERROR: " + err);
		}
	}
	
	/// <summary>
	/// Fills a local list with 500 ReplayObjects whose positions and rotations use random
	/// components in the range [0,1].
	/// </summary>
	void Teste() {
		ArrayList replay = new ArrayList();
		ReplayObject ro;
		
		for(int i = 0 ; i < 500 ; i++) {
			ro = new ReplayObject();
			
			ro.Assign(
				new Vector3(UnityEngine.Random.value, UnityEngine.Random.value, UnityEngine.Random.value),
				new Quaternion(UnityEngine.Random.value, UnityEngine.Random.value, UnityEngine.Random.value, UnityEngine.Random.value),
				new Vector3(UnityEngine.Random.value, UnityEngine.Random.value, UnityEngine.Random.value),
				new Quaternion(UnityEngine.Random.value, UnityEngine.Random.value, UnityEngine.Random.value, UnityEngine.Random.value),
				new Vector3(UnityEngine.Random.value, UnityEngine.Random.value, UnityEngine.Random.value),
				new Quaternion(UnityEngine.Random.value, UnityEngine.Random.value, UnityEngine.Random.value, UnityEngine.Random.value),
				new Vector3(UnityEngine.Random.value, UnityEngine.Random.value, UnityEngine.Random.value),
				new Quaternion(UnityEngine.Random.value, UnityEngine.Random.value, UnityEngine.Random.value, UnityEngine.Random.value),
				new Vector3(UnityEngine.Random.value, UnityEngine.Random.value, UnityEngine.Random.value),
				new Quaternion(UnityEngine.Random.value, UnityEngine.Random.value, UnityEngine.Random.value, UnityEngine.Random.value)
			);

			replay.Add(ro);
		}
	}
	
	/// <summary>
	/// Asks the servlet to create a score row for a user and car. The callback gets the reply text,
	/// or "" and "error" if the wait timed out.
	/// </summary>
	public static IEnumerator CreateScoreRow(int userId, int car, DownloadTextCallback fn) {
		// Invariant culture keeps the hashed text and the header text identical whatever the
		// device locale is.
		string bId = userId.ToString(System.Globalization.CultureInfo.InvariantCulture);
		string bCar = car.ToString(System.Globalization.CultureInfo.InvariantCulture);

		// The values are concatenated with no separator before the key, so userId 12 and car 3
		// hash the string "123" followed by secretKey.
		string hash = ServerConnection.SHA1Sum(bId + bCar + ServerConnection.secretKey);

		Hashtable headers = new Hashtable();
		headers["action"] = "createScoreRow";
		headers["userId"] = bId;
		headers["carId"] = bCar;
		headers["manjento"] = hash;

		// A one-byte body makes WWW send a POST, so the header set is carried with it.
		WWW w = new WWW(ServerConnection.servlet, new byte[]{0}, headers);

		float timer = 0;
		// Exits when the request finishes, or when more than timeout seconds have passed and
		// progress is still zero.
		while(!w.isDone && !(timer > ServerConnection.timeout && w.progress <= 0)) {
			timer += Time.deltaTime;
			yield return 0;
		}
		
		// Yielding the WWW object suspends until the request completes before its fields are read.
		yield return w;
		
		// A timeout replaces the reply with "" and the error with "error". Otherwise w.error is
		// passed through, and it is null on success.
		if(fn != null)
			fn((timer > ServerConnection.timeout ? "" : w.data), (timer > ServerConnection.timeout ? "error" : w.error));
	}
	
	public static IEnumerator UpdateScoreRow(int userId, int scoreId, float subscore1, float subscore2, float score, DownloadTextCallback fn) {
		string bId = userId.ToString(System.Globalization.CultureInfo.InvariantCulture);
		string bScoreId = scoreId.ToString(System.Globalization.CultureInfo.InvariantCulture);
		// Floats are also formatted invariantly, so 2.5 is always sent and hashed as "2.5", never
		// "2,5".
		string bSubs1 = subscore1.ToString(System.Globalization.CultureInfo.InvariantCulture);
		string bSubs2 = subscore2.ToString(System.Globalization.CultureInfo.InvariantCulture);
		string bScore = score.ToString(System.Globalization.CultureInfo.InvariantCulture);

		// The digest covers the values in the same order as the header values: userId, scoreId,
		// subscore1, subscore2, score, then the key.
		string hash = ServerConnection.SHA1Sum(bId + bScoreId + bSubs1 + bSubs2 + bScore + ServerConnection.secretKey);

		Hashtable headers = new Hashtable();
		headers["action"] = "updateScoreRow";
		headers["userId"] = bId;
		headers["scoreId"] = bScoreId;
		headers["subscore1"] = bSubs1;
		headers["subscore2"] = bSubs2;
		headers["score"] = bScore;
		headers["manjento"] = hash;
		headers["Content-Type"] = "application/octet-stream";

		WWW w = new WWW(ServerConnection.servlet, new byte[]{0}, headers);

		float timer = 0;
		while(!w.isDone && !(timer > ServerConnection.timeout && w.progress <= 0)) {
			timer += Time.deltaTime;
			yield return 0;
		}
		
		yield return w;
		
		if(fn != null)
			fn((timer > ServerConnection.timeout ? "" : w.data), (timer > ServerConnection.timeout ? "error" : w.error));
	}
	
	/// <summary>
	/// Uploads a serialized replay as the request body. fnp is called without a null check, so it
	/// must not be null. It receives progress every frame while waiting and once more after
	/// completion.
	/// </summary>
	public static IEnumerator SetGhost(int userId, int scoreId, float replayInterval, ReplayObject[] replay, DownloadProgressCallback fnp, DownloadTextCallback fn) {
		byte[] replayBytes = ReplaySerializer.ReplayObjectArrayToByteArray(replay);

		string bId = userId.ToString(System.Globalization.CultureInfo.InvariantCulture);
		string bScoreId = scoreId.ToString(System.Globalization.CultureInfo.InvariantCulture);
		string bInt = replayInterval.ToString(System.Globalization.CultureInfo.InvariantCulture);
		// The body is hashed first, and its 40-character hex digest joins the signed string, so
		// the signature also covers the replay bytes.
		string bytesSum = ServerConnection.SHA1Sum(replayBytes);

		string hash = ServerConnection.SHA1Sum(bId + bScoreId + bInt + bytesSum + ServerConnection.secretKey);
		
		Hashtable headers = new Hashtable();
		headers["action"] = "setGhost";
		headers["userId"] = bId;
		headers["scoreId"] = bScoreId;
		headers["replayInterval"] = bInt;
		headers["manjento"] = hash;
		headers["Content-Type"] = "application/octet-stream";

		WWW w = new WWW(ServerConnection.servlet, replayBytes, headers);
		
		float timer = 0;
		while(!w.isDone && !(timer > ServerConnection.timeout && w.progress <= 0)) {
			fnp(w.progress);
			
			yield return 0;
			
			// Unlike the other methods, this one adds the frame time after resuming, so the first
			// frame adds nothing.
			timer += Time.deltaTime;
		}
		
		while(!w.isDone && !(timer > ServerConnection.timeout)) {
			fnp(w.progress);
			
			yield return 0;
		}
		
		yield return w;
		
		fnp(w.progress);
		
		if(fn != null)
			fn((timer > ServerConnection.timeout ? "" : w.data), (timer > ServerConnection.timeout ? "error" : w.error));
	}
	
	public static IEnumerator GetUserName(int id, DownloadTextCallback fn) {
		// The id is appended with default integer formatting, which adds no separators.
		WWW w = new WWW(ServerConnection.servlet + "?action=getUserName&userId=" + id);
		
		float timer = 0;
		while(!w.isDone && !(timer > ServerConnection.timeout && w.progress <= 0)) {
			timer += Time.deltaTime;
			yield return 0;
		}
		
		yield return w;
		
		if(fn != null)
			fn((timer > ServerConnection.timeout ? "" : w.data), (timer > ServerConnection.timeout ? "error" : w.error));
	}
	
	public static IEnumerator GetStats(int id, DownloadTextCallback fn) {
		WWW w = new WWW(ServerConnection.servlet + "?action=getStats&userId=" + id);
		
		float timer = 0;
		while(!w.isDone && !(timer > ServerConnection.timeout && w.progress <= 0)) {
			timer += Time.deltaTime;
			yield return 0;
		}
		
		yield return w;
		
		if(fn != null)
			fn((timer > ServerConnection.timeout ? "" : w.data), (timer > ServerConnection.timeout ? "error" : w.error));
	}
	
	public static IEnumerator GetStats(string name, DownloadTextCallback fn) {
		// Escaping keeps spaces, ampersands and other reserved characters in a name from breaking
		// the query string.
		WWW w = new WWW(ServerConnection.servlet + "?action=getStats&userName=" + WWW.EscapeURL(name));
		
		float timer = 0;
		while(!w.isDone && !(timer > ServerConnection.timeout && w.progress <= 0)) {
			timer += Time.deltaTime;
			yield return 0;
		}
		
		yield return w;
		
		if(fn != null)
			fn((timer > ServerConnection.timeout ? "" : w.data), (timer > ServerConnection.timeout ? "error" : w.error));
	}
	
	public static IEnumerator GetReplay(int id, DownloadBinaryCallback fn) {
		WWW w = new WWW(ServerConnection.servlet + "?action=getBestReplay&userId=" + id);
		
		float timer = 0;
		while(!w.isDone && !(timer > ServerConnection.timeout && w.progress <= 0)) {
			timer += Time.deltaTime;
			yield return 0;
		}
		
		yield return w;
		
		// On timeout the byte result is null rather than empty.
		if(fn != null)
			fn((timer > ServerConnection.timeout ? null : w.bytes), (timer > ServerConnection.timeout ? "error" : w.error));
	}
	
	public static IEnumerator GetReplay(string name, DownloadBinaryCallback fn) {
		WWW w = new WWW(ServerConnection.servlet + "?action=getBestReplay&userName=" + WWW.EscapeURL(name));
		
		float timer = 0;
		while(!w.isDone && !(timer > ServerConnection.timeout && w.progress <= 0)) {
			timer += Time.deltaTime;
			yield return 0;
		}
		
		yield return w;
		
		if(fn != null)
			fn((timer > ServerConnection.timeout ? null : w.bytes), (timer > ServerConnection.timeout ? "error" : w.error));
	}
	
	public static IEnumerator GetRanking(DownloadTextCallback fn) {
		WWW w = new WWW(ServerConnection.servlet + "?action=getRanking");
		
		float timer = 0;
		while(!w.isDone && !(timer > ServerConnection.timeout && w.progress <= 0)) {
			timer += Time.deltaTime;
			yield return 0;
		}
		
		yield return w;
		
		if(fn != null)
			fn((timer > ServerConnection.timeout ? "" : w.data), (timer > ServerConnection.timeout ? "error" : w.error));
	}
	
	/// <summary>
	/// Encodes the text as UTF-8, hashes it with SHA-1, and returns the 20-byte digest as 40
	/// lowercase hex characters.
	/// </summary>
	public static string SHA1Sum(string strToEncrypt) {
		System.Text.UTF8Encoding ue = new System.Text.UTF8Encoding();
		byte[] bytes = ue.GetBytes(strToEncrypt);

		byte[] hashBytes;
		using(SHA1CryptoServiceProvider sha1 = new SHA1CryptoServiceProvider())
			hashBytes = sha1.ComputeHash(bytes);

		// BitConverter yields pairs like "A9-99-3E". Stripping the dashes and lowering the case
		// gives "a9993e".
		string hashString = BitConverter.ToString(hashBytes).Replace("-", string.Empty).ToLower();
		// SHA-1 always yields 20 bytes, which is 40 hex characters, so the padding never adds any
		// zeros.
		return hashString.PadLeft(40, '0');
	}
	
	/// <summary>
	/// Same digest format as the string overload, but computed over the raw bytes without any text
	/// encoding.
	/// </summary>
	public static string SHA1Sum(byte[] bytes) {
		byte[] hashBytes;
		using(SHA1CryptoServiceProvider sha1 = new SHA1CryptoServiceProvider())
			hashBytes = sha1.ComputeHash(bytes);

		string hashString = BitConverter.ToString(hashBytes).Replace("-", string.Empty).ToLower();
		return hashString.PadLeft(40, '0');
	}
	
	/// <summary>
	/// Receives the reply text and the error. The error is null on success, and the reply text is
	/// "" when the request timed out.
	/// </summary>
	public delegate void DownloadTextCallback(string sResult, string sError);
	public delegate void DownloadBinaryCallback(byte[] sResult, string sError);
	public delegate void DownloadProgressCallback(float fProgress);
}
