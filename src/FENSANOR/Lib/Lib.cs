using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using Random=System.Random;
using TMPro;

namespace FENSANOR.Lib {
//	=============================================================================
//	key security classes below (Chunkz, PubPriv)
//	=============================================================================
public class Chunkz : MonoBehaviour {

	static private string hexDigit = "0123456789ABCDEF";
	/// <summary>
	/// Letters g to z never occur in hex, so Undress can tell a dressed leading zero from a real
	/// digit.
	/// </summary>
	static private string dressValue = "ghijklmnopqrstuvwxyz";
	public static Chunkz instance;
	[Header("Keys")]
	public string[] keys;
	[Header("IV")]
	public byte[] iv = new byte[16];
		
	// Awake
	void Awake() {
		// The static helpers all read keys and iv through this instance, so a Chunkz must have
		// woken before any call.
		instance = this;
	}

	// Start
	void Start() {
	}
	
	// Chunk: chop data randomly, encrypt and add hex to makeup final result
	public static string Chunk(string value, int minSize, int maxSize) {
		// Each piece is written as a 2-char key index, 1 hex digit of stripped padding, a 3-char
		// length, then the payload. Dechunk reads exactly these widths.
		string result = "";
		StringStack inSS = new StringStack(value);
		int length = value.Length;
		int eat = 0;
		while (eat < length) {
			// pick a key
			int keyIndex = Dice.Roll(0, (instance.keys.Length - 1));
			// how big a bite this time?
			int chunk = Dice.Roll(minSize, maxSize);
			// enforce length
			if (length - eat <= minSize) {
				// Remaining text at or under minSize is taken whole, so the last piece can be
				// shorter than minSize. Example: length 10, min 3, max 5, with rolls of 5 then 4,
				// leaves 1 char for the last piece.
				chunk = length - eat;
			}
			else if (length - eat < chunk) {
				chunk = length - eat;
			}
			// adjust current position too
			eat += chunk;
			// take bite and encrypt!
			string l = inSS.NextChars(chunk);
			string enc = AES256.Encrypt(l, instance.keys[keyIndex], instance.iv);
			// tack on equalNo
			int equalNo = EqNo(enc);
			if (equalNo > 0) {
				// Base64 padding is swapped for random hex so chunks don't end in '='. The count
				// travels in the header so Dechunk can restore it.
				enc = StringFn.RemoveRightChars(enc, equalNo);
				// add equal signs with rando hex chars
				for (int i = 0; i < equalNo; i++) {
					enc += hexDigit[Dice.Roll(0, 15)].ToString();
				}
			}
			// URL encode just in case
			enc = URLEncoder.Encode(enc);
			// new chunk is key + equalNo + length + value
			result = result + Dress(Hex.ByteToHex(keyIndex, 2)) + Hex.ByteToHex(equalNo, 1) + Dress(StringFn.Right(Hex.IntToHex(enc.Length), 3)) + enc;
		}
		return result;
	}

	// Dechunk: process key off the front until all done
	public static string Dechunk(string value, int turns) {
		string result = "";
		StringStack inSS = new StringStack(value);
		// security type things
		int length = value.Length - 7; // every chunk is at least 7 chars long
		int eat = 0;
		for (int t = 0; t < turns; t++) {
			// grab Key
			int keyIndex = Hex.HexToInt(Undress(inSS.NextChars(2)));
			// grab equalNo
			int equalNo = Hex.HexToInt(inSS.NextChars(1));
			// grab length
			int chunk = Hex.HexToInt(Undress(inSS.NextChars(3)));
			// A zero length marks no further chunk and stops decoding.
			if (chunk == 0)
			{
				break;
			}
			// security type things
			eat = eat + chunk;
			// grab next chunk segment
			string nextChunk = inSS.NextChars(chunk);
			// URL decode (only for this package since + is viable inside but translates to space w/o)
			nextChunk = URLEncoder.Decode(nextChunk);
			// remove any random hex chars off end
			nextChunk = StringFn.RemoveRightChars(nextChunk, equalNo);
			// add equalNo as equalsigns, decrypt and tack it back on
			for (int i = 0; i < equalNo; i++) {
				nextChunk += "=";
			}
			// Each chunk may use a different key picked by the header index, so keys must be set
			// in the same order as when chunked.
			result += AES256.Decrypt(nextChunk, instance.keys[keyIndex], instance.iv);
			// security break fail
			if (eat >= length)
			{
				break;
			}
		}
		return result;
	}

	// Dress: Put all lowercase letters at start so we never start the chunk with a single number
	private static string Dress(string value) {
		bool allZeros = true;
		string result = "";
		for (int i = 0; i < value.Length; i++) {
			char c = value[i];
			if (c != '0') allZeros = false;
			string dc = allZeros?dressValue[Dice.Roll(0, (dressValue.Length - 1))].ToString():c.ToString();
			// Each leading zero becomes a random letter in random case, e.g. "0A" can become "kA"
			// or "KA". Digits after the first non-zero stay as they are.
			result += allZeros?Dice.Roll(0, 1)==0?dc.ToLower():dc.ToUpper():dc; // make result k, K, l or L
		}
		return result;
	}

	// Undress: Undo Dress conversion when reading out
	private static string Undress(string value) {
		bool allZeros = true;
		string result = "";
		for (int i = 0; i < value.Length; i++) {
			char c = value[i];
			char lc = value[i].ToString().ToLower()[0];
			// Once a non-letter is seen, the rest is copied unchanged, mirroring Dress, which only
			// replaces leading zeros.
			if (allZeros) {
				if (lc >= dressValue[0] && lc <= dressValue[dressValue.Length - 1]) {
					lc = '0';
				}
				else {
					allZeros = false;
				}
			}
			result += allZeros?lc.ToString():c.ToString();
		}
		return result;
	}

	// EqNo: how many '=' chars are at the end of this string?
	private static int EqNo(string value) {
		int no = 0;
		for (int i = value.Length - 1; i >= 0; i--) {
			if (value[i] != '=') break;
			no++;
		}
		return no;
	}
		
	// SetKeys: set the AES Keys
	public static void SetKeys(string[] keys) {
		instance.keys = keys;
	}

	// SetIV: set the AES IV
	public static bool SetIV(int[] iv16) {
		// Fewer than 16 values leaves the IV untouched. Each int keeps only its low byte through
		// the cast.
		if (iv16.Length < 16) return false;
		for (int i=0;i<16;i++){
			instance.iv[i] = (byte)iv16[i];
		}
		return true;
	}
}
public class PubPriv {
	
	private static string _priv;
	private static string _pub;

	// SetPrivateKey: set the RSA decrypt Key
	public static void SetPrivateKey(string value) {
		_priv = value;
	}

	// SetPublicKey: set the RSA encrypt Key
	public static void SetPublicKey(string value) {
		_pub = value;
	}

	// Encrypt: compute the RSA encrypted code of string we pass in using public key
	public static string Encrypt(string data) {
		RSACryptoServiceProvider csp = new RSACryptoServiceProvider();
		csp.FromXmlString(_pub); // load key
		byte[] d1 = Encoding.UTF8.GetBytes(data);
		// false selects PKCS#1 v1.5 padding, which limits plaintext to the key size in bytes minus
		// 11.
		return Convert.ToBase64String(csp.Encrypt(d1, false));
	}

	// Decrypt: read the RSA encrypted code of string we pass in using private key
	public static string Decrypt(string data, bool decBase64) {
		RSACryptoServiceProvider csp = new RSACryptoServiceProvider();
		csp.FromXmlString(_priv); // load key
		// Without decBase64, the raw UTF-8 bytes of data are taken as the ciphertext.
		byte[] d1 = Encoding.UTF8.GetBytes(data);
		if (decBase64) {
			d1 = Convert.FromBase64String(data);
		}
		return Encoding.UTF8.GetString(csp.Decrypt(d1, false));
	}
		
	// EncryptList: encrypt delimited items from a string so complying with RSA length limits
	public static string EncryptList(string data, int chunkSize, char del) {
		string result = "";
		string tempData = "";
		// sort out working items from list by delimeter
		for (int i = 0; i < data.Length; i++) {
			var c = data[i];
			tempData += c.ToString();
			// encrypt it in chunks
			if (tempData.Length == chunkSize || i == data.Length - 1) {
				result += Encrypt(tempData) + del;
				tempData = "";
			}
		}
		return result;
	}

	// DecryptList: decrypt delimited items from a string so complying with RSA length limits
	public static string DecryptList(string data, char del, bool decBase64) {
		string result = "";
		string tempData = "";
		// sort out working items from list by delimeter
		for (int i = 0; i < data.Length; i++) {
			var c = data[i];
			if (c == del) {
				// decrypt it
				result += tempData.Length>0?Decrypt(tempData, decBase64):"";
				tempData = "";
			}
			else {
				tempData += c.ToString();
			}
		}
		// do last one if we are here...
		if (tempData.Length > 0) {
			result += Decrypt(tempData, decBase64);
		}
		return result;
	}
}
public class StringSpace {
	//-------------------------------------------------------------
	//	class that allows the use of a single key character to
	// interject a string periodically
	//-------------------------------------------------------------
	// encrypt: jam key chars in at ever widening intervals
	public static string encrypt(string value, string key) {
		string result = "";
		int add = 0;
		int step = 1;
		int ki = 0;
		for (int i = 0; i < value.Length; i++) {
			// Before each key char the gap grows by one: "abcdef" with key "XY" gives "aXbcdYef".
			// key needs one char per insertion.
			if (add == step) {
				result += key[ki];
				result += value[i];
				ki++;
				add = 0;
				step++;
			}
			else {
				result += value[i];
				add++;
			}
		}
		return result;
	}
	
	// decrypt: make sure all keys are in palce and strip them out
	public static string decrypt(string value, string key) {
		string result = "";
		int add = 0;
		int step = 1;
		int ki = 0;
		for (int i = 0; i < value.Length; i++) {
			if (add == step) {
				if (value[i] == key[ki]) {
					ki++;
				}
				else {
					// Any key char out of place makes the whole result null.
					result = null;
					break;
				}
				// Set to -1 because encrypt wrote the following char together with the key char;
				// counting it brings add back to 0.
				add = -1;
				step++;
			}
			else {
				result += value[i];
				add++;
			}
		}
		return result;
	}
}
public class URLEncoder {
	//-------------------------------------------------------------
	//	A class that allows the translation of a string into
	// url safe stuff for reading back
	//-------------------------------------------------------------
	// Encode: Convert string chars to url escape 
	public static string Encode(string value) {
		// Covers the Base64 chars + / and = that Chunk needs kept intact, plus a few separators.
		string result = value.Replace("+", "%2B");
							result = result.Replace("/", "%2F");
							result = result.Replace("\\", "%5C");
							result = result.Replace("=", "%3D");
							result = result.Replace("&", "%26");
							result = result.Replace("$", "%24");
							result = result.Replace(":", "%3A");
							result = result.Replace(";", "%3B");
		return result;
	}

	// Decode: Convert url escape to string chars 
	public static string Decode(string value) {
		string result = value.Replace("%2B", "+");
							result = result.Replace("%2F", "/");
							result = result.Replace("%5C", "\\");
							result = result.Replace("%3D", "=");
							result = result.Replace("%26", "&");
							result = result.Replace("%24", "$");
							result = result.Replace("%3A", ":");
							result = result.Replace("%3B", ";");
		return result;
	}

}
public class ZigZag {
	//-------------------------------------------------------------
	//	class to manipulate the ole ZigZag stroke method :)
	//-------------------------------------------------------------

    // encrypt: pull out every n char to do the classic zigzag
    public static string encrypt(string value, int rows) {
        string result = "";
        for (int o = 0; o < rows; o++) {
            // Row 1 is read with a different stride from the other rows. decrypt repeats these
            // exact loops, so rows must match on both sides.
            if (o == 1) for (int i = 0; i < value.Length; i += rows + 1) for (int r = (i+1); r < (i+(rows+1)) && r<value.Length; r+=rows - 1) result += value[r];
            else for (int i = (o); i < value.Length; i += rows + 1) result += value[i];
        }
        return result;
    }
    
    // decrypt: spell it back out
    public static string decrypt(string value, int rows) {
        string result = "";
        List<string> fill = new List<string>();
        // One placeholder slot per char, filled at the positions encrypt read from.
        for (int i = 0; i < value.Length; i++) fill.Add(" ");
        int vi = 0;
        for (int o = 0; o < rows; o++) {
            if (o == 1) for (int i = 0; i < value.Length; i += rows + 1) for (int r = (i+1); r < (i+(rows+1)) && r<value.Length; r+=rows - 1) {
                fill[r] = value[vi] + ""; vi++;
            }
            else for (int i = (o); i < value.Length; i += rows + 1) {
                fill[i] = value[vi] + ""; vi++;
            }
        }
        for (int i = 0; i < value.Length; i++) result += fill[i];
        return result;
    }

}
}
