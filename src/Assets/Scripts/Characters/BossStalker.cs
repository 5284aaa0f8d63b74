using UnityEngine;

public class BossStalker : Stalker
{
}
