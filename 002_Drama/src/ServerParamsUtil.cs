/*
 * Turns a request parameter string into one hex token made of three parts. The first is a hex
 * prefix from four digest bytes. The second is the parameter XOR-masked with a digest of those
 * bytes. The third is a trailing digest over the parameter plus part of the account ID.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

/// <summary>
/// サーバーパラメータを暗号化するユーティリティ
/// </summary>
public class ServerParamsUtil {
	public static string Encrypt( string reqparam, bool account_in_session ) {
		// Without a session, the fixed literal is used as the account ID.
		string account_id = account_in_session ? PlayerPrefs.GetString("account_id") : "__1AK0NNES__";

		return Encrypt_Core( reqparam, account_id );
	}

	public static string Encrypt_Core( string reqparam, string account_id ) {
		byte[] md5_value = Utility.GetMD5Value( reqparam );

		byte[] md5_value_4 = new byte[4];

		StringBuilder str_md5_value1 = new StringBuilder();
		for( int i = 0; i < 4; ++i ) {
			md5_value_4[i] = md5_value[i];

			// Convert.ToString drops leading zeros, so a byte below 16 gets a '0' first: 10
			// becomes "0a".
			if( md5_value[i] < 16 ) {
				str_md5_value1.Append( '0' );
			}

			str_md5_value1.Append( Convert.ToString( md5_value[i], 16 ) );
		}

		string md_first4 = str_md5_value1.ToString();


		byte[] md5_value_key = Utility.GetMD5Value( md5_value_4 );

		byte[] ascii_ary = Encoding.ASCII.GetBytes( reqparam );

		StringBuilder str_ascii_ary = new StringBuilder();
		for( int i = 0; i < ascii_ary.Length; ++i ) {
			// The key repeats every key-length bytes, and each masked byte adds two lowercase hex
			// digits.
			ascii_ary[i] ^= md5_value_key[i % md5_value_key.Length];

			if( ascii_ary[i] < 16 ) {
				str_ascii_ary.Append( '0' );
			}
			str_ascii_ary.Append( Convert.ToString( ascii_ary[i], 16 ) );
		}
		string md_encrypt = str_ascii_ary.ToString();


		// The padding guarantees at least nine characters for Substring(2, 7): account "12" yields
		// "ABCDEFG" plus a space.
		string midway = string.Format( "{0}ABCDEFGHIJKL", account_id );

		string partial = midway.Substring( 2, 7 ) + " ";

		string md_last = Utility.GetMD5String( reqparam + partial );

		string encrypt = md_first4 + md_encrypt + md_last;

		return encrypt;
	}
}
