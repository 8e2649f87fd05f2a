using System;
using UnityEngine;

public class ZumaShooter : MonoBehaviour {
    public configMenu inputManager;
    private float horizontal;
    private float horizontal2;

    public GameObject centerPoint; // the location the frog orbit around. once a ball is connected to it, the level has ended. 
    public GameObject balloonBlower; // launch location for the balls

    private float shootDelay; // delay before you can shoot a new ball again

    private float rand;

    // game objects for randomit hood gizmo and materials for randomit hood gizmo
    public GameObject[] balloonsArray;
    public Material[] dummieMaterials;

    public ZumaSnake SnakeScript;

    private void Update() {
        movement();
        shootNewBall();
        reloadDummies();
    }

    private void movement() {
        if (inputManager.isInput[1]) {
            horizontal -= 15;
        }

        if (inputManager.isInput[0]) {
            horizontal += 15;
        }
        if (!inputManager.isInput[1] && horizontal < 0) {
            horizontal += 20;
            if (horizontal > 0) {
                horizontal = 0;
            }
        }
        if (!inputManager.isInput[0] && horizontal > 0) {
            horizontal -= 20;
            if (horizontal < 0) {
                horizontal = 0;
            }
        }

        if (horizontal > 300) {
            horizontal = 300;
        }
        if (horizontal < -300) {
            horizontal = -300;
        }

        horizontal2 = Input.GetAxis("MouseLeft") * 400;

        // Makes the frog rotate around the center point according to movement.
        transform.RotateAround(centerPoint.transform.position, Vector3.forward, horizontal * Time.deltaTime);

        transform.RotateAround(centerPoint.transform.position, Vector3.forward, horizontal2 * Time.deltaTime);
    }

    private void reloadDummies() {
        if (Time.time > shootDelay + 0.75f && !balloonBlower.renderer.enabled) {
            balloonBlower.renderer.enabled = true;
        }
    }

    private void shootNewBall() {
        //if mouse button or key is pressed
        if (Input.GetMouseButtonDown(0) || Input.GetKeyDown("space")) {
            // Detects if can shoot yet
            if (Time.time > shootDelay + 0.75f) {
                shootDelay = Time.time;
                for (int i = 0; i < 7; i++) {
                    if (rand == i) {
                        GameObject copyOfSoonFiredBall = Instantiate(balloonsArray[i], balloonBlower.transform.position, balloonBlower.transform.rotation) as GameObject;
                        copyOfSoonFiredBall.name = balloonsArray[i].name;

                        SnakeScript.launchedBall = copyOfSoonFiredBall;
                        balloonBlower.renderer.enabled = false;
                    }
                }
                getRandomBall();
            }

        }
    }

    private void getRandomBall() {
        rand = UnityEngine.Random.Range(0, 7);
        for (int i = 0; i < 7; i++) {
            if (rand == i) {
                balloonBlower.renderer.material = dummieMaterials[i];
            }
        }
    }
}
