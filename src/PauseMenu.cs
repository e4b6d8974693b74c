/*
 * Escape toggles pause. Pausing shows the menu, sets the time scale to zero, records the
 * rigidbody's linear and angular velocity and makes the body kinematic; resuming reverses each
 * step and restores the recorded velocities. isPaused is static, so every instance shares it.
 */
using UnityEngine;

public class PauseMenu : MonoBehaviour
{
    public GameObject pauseMenuUI;
    public static bool isPaused;
    public Rigidbody rigidBody;

    private Vector3 pausedVelocity;
    private Vector3 pausedAngularVelocity;

    private void Awake()
    {
        // Replaces any body assigned in the inspector with the one on this object.
        rigidBody = GetComponent<Rigidbody>();
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (isPaused)
            {
                ResumeGame();
            }
            else
            {
                PauseGame();
            }
        }
    }

    public void ResumeGame()
    {
        pauseMenuUI.SetActive(false);
        Time.timeScale = 1f;
        isPaused = false;

        // Kinematic is turned off first because velocities set on a kinematic body do not move it.
        rigidBody.isKinematic = false;
        // Restore the velocity and angular velocity of the Rigidbody
        rigidBody.velocity = pausedVelocity;
        rigidBody.angularVelocity = pausedAngularVelocity;
    }

    public void PauseGame()
    {
        pauseMenuUI.SetActive(true);
        Time.timeScale = 0f;
        isPaused = true;

        // Store the velocity and angular velocity of the Rigidbody
        pausedVelocity = rigidBody.velocity;
        pausedAngularVelocity = rigidBody.angularVelocity;

        rigidBody.isKinematic = true;
    }

    public void doquit()
    {
        Application.Quit();
       
    }
}
