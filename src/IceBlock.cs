/*
 * Declares no members, so any behaviour comes from the Script base.
 */
using UnityEngine;

public class IceBlock : Script {


}
