/*
 * Enum with two modes; serial is the default value, zero.
 */
using UnityEngine;


public enum TextType {
	
	serial,
	
	parallel,
}
