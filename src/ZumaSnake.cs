using UnityEngine;

public class ZumaSnake : MonoBehaviour {
    public GameObject launchedBall;
}
