/*
 * Places a camera for a shot, then trails the ball while it moves. SetupCamera puts the camera
 * behind the ball on the line from the gate and faces it toward the gate. Process calls FollowBall
 * only while BallControll reports the ball moving.
 */
using UnityEngine;
using UnityEngine.UI;

public class CameraController : MonoBehaviour {
	public static CameraController Instance;
	public GameObject _camera;

	void Awake() {
		Instance = this;
	}

	public void SetPosition(Vector3 _position) {
		_camera.transform.position = _position;
	}

	public void SetupCamera() {
		Vector3 gate_pos = PlaygroundController.Instance.GetGatePosition();
		Vector3 ball_pos = BallControll.Instance.GetPosition();

		// The direction runs from gate to ball, so the camera sits 5 units beyond the ball, on the
		// side away from the gate, at height 0.75.
		Vector3 dir = ball_pos -gate_pos;
		Vector3 position = Vector3.zero;
		position.x = ball_pos.x +dir.normalized.x * 5.0f;
		position.y = 0.75f;
		position.z = ball_pos.z +dir.normalized.z * 5.0f;
		_camera.transform.position = position;
		float angle = CalcAngle(gate_pos.x -ball_pos.x, gate_pos.z -ball_pos.z);
		_camera.transform.rotation = Quaternion.Euler(new Vector3(0, angle, 0));
	}

	/// <summary>
	/// Atan2(x, z) gives the yaw in degrees; gate offsets dx = 1, dz = 1 give 45.
	/// </summary>
	float CalcAngle(float x, float y) {
		return Mathf.Atan2(x, y) / Mathf.PI * 180.0f;
	}

	/// <summary>
	/// Shifts by whole turns until inside the range; 400 with range -180..180 becomes 40.
	/// </summary>
	float WrapAngle(float value, float min, float max) {
		while( value > max)
			value -= 360.0f;

		while( value < min )
			value += 360.0f;

		return value;
	}

	public void FollowBall() {
		Vector3 camera_speed = new Vector3(5.0f, 1.0f, 5.0f);
		Vector3 ball_pos = BallControll.Instance.GetPosition();
		Vector3 position = _camera.transform.position;
		Vector3 dir = ball_pos -position;
		// Each horizontal axis steps at most 5 * deltaTime (0.1 at 0.02 s) and snaps to the ball
		// when nearer. Height climbs 1 unit per second, capped at 3.
		if( dir.magnitude > 5.0f ) {
			float speed_x = camera_speed.x * Time.deltaTime;
			float speed_z = camera_speed.z * Time.deltaTime;
			position.x = Mathf.Abs(dir.x) <= speed_x ? ball_pos.x : position.x + Mathf.Sign(dir.x) * speed_x;
			position.y = Mathf.Clamp(position.y + camera_speed.y * Time.deltaTime, 0.0f, 3.0f);
			position.z = Mathf.Abs(dir.z) <= speed_z ? ball_pos.z : position.z + Mathf.Sign(dir.z) * speed_z;
			_camera.transform.position = position;
		}

       	// dir was taken from the position before the move, and Slerp eases the turn instead of
       	// snapping.
       	Quaternion q = Quaternion.LookRotation(dir);
       	_camera.transform.rotation = Quaternion.Slerp(_camera.transform.rotation, q, 5.0f * Time.deltaTime);
	}

	void FixedUpdate() {
	}

    public void Process()
    {
        if (BallControll.Instance.IsMoving())
            FollowBall();
    }
}
