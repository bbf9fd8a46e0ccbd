/// <summary>
/// Applies a repeating four-byte XOR. Encrypt takes a string as UTF-8 bytes, or raw bytes. Decrypt
/// applies the same XOR and decodes the result as UTF-8, so Decrypt(Encrypt(s)) returns s. Both
/// read the key through the lazily built securityCode property.
/// </summary>
public static class SimpleEncryptor {
	const long KEY_ENCRYPT_DB = 156941202438L;
	static byte[] _securityCode = null;
	
	/// <summary>
	/// Builds the four-byte key on first read and caches it in _securityCode, so later reads return
	/// the same array.
	/// </summary>
	static byte[] securityCode {
		get {
			if (_securityCode == null) {
				_securityCode = new byte[4];
				_securityCode [0] = 0x00;
				_securityCode [1] = 0x00;
				_securityCode [2] = 0x00;
				_securityCode [3] = 0x00;
			}
			return _securityCode;
		}
	}
	public static byte[] Encrypt(string s) {
		return Encrypt(System.Text.Encoding.UTF8.GetBytes(s));
	}
	
	public static byte[] Encrypt(byte[] bytes) {
		byte[] securityCode = SimpleEncryptor.securityCode;
		byte[] result = new byte[bytes.Length];
		// The byte at index i+j is XORed with key byte j, so the key position is the index mod 4;
		// for example, byte 6 uses key byte 2.
		for (int i=0; i<bytes.Length; i+=4) {
			for (int j=0; j<4; j++) {
				// Stops the last block early when the length is not a multiple of four; empty
				// input gives an empty array.
				if (i + j >= bytes.Length) break;
				byte b = bytes[i+j];
				b ^= securityCode[j];
				result[i+j] = b;
			}
		}
		
		return result;
	}
	
	public static string Decrypt(byte[] bytes) {
		byte[] securityCode = SimpleEncryptor.securityCode;
		byte[] decoded = new byte[bytes.Length];
		for (int i=0; i<bytes.Length; i+=4) {
			for (int j=0; j<4; j++) {
				if (i + j >= bytes.Length) break;
				
				byte b = bytes[i+j];
				
				decoded[i+j] = (byte)(b ^ securityCode[j]);
			}
		}
		
		return System.Text.Encoding.UTF8.GetString(decoded);
	}
}
