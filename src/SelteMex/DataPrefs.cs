/*
 * Empty class in the SelteMex namespace with no members.
 */
using UnityEngine;

namespace SelteMex {
	public class DataPrefs {
	}
}
