// A stand-in for iTween (Pixelplacement's tweening script): only the members the game calls.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class iTween : MonoBehaviour { }
public class iTweenPath : MonoBehaviour { }
