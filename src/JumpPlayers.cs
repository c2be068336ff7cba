using UnityEngine;

/// <summary>
/// A figure on a Rigidbody that jumps on its own key while it stands on something, and dies when
/// an Enemy hits it. Its number picks the key from Control's list.
/// </summary>
public class JumpPlayers : MonoBehaviour {

	public int myPlayerNum;
	public float jumpSpeed = 8f;
	// CONTROLMODEADVANCED 1: the jump starts at minJumpSpeed and gains holdBoost per second while
	// the key is held, for at most maxHoldTime.
	public float minJumpSpeed = 4f;
	public float holdBoost = 40f;
	public float maxHoldTime = 0.2f;

	KeyCode myKey;
	TextMesh keyLabel;
	AutoPilotSensor[] sensors;
	bool grounded;
	bool dead;
	bool holding;
	float holdTime;

	void Start () {
		keyLabel = GetComponentInChildren<TextMesh>();
		sensors = GetComponentsInChildren<AutoPilotSensor>();
		myKey = Control.Instance.controllerKeys[myPlayerNum];
		if (keyLabel != null) keyLabel.text = myKey.ToString();
		Control.Instance.AddPlayer();
		SetAutopilot();
	}

	void Update () {
		if (dead)
		{
			if (Input.GetKeyDown(myKey)) Control.Instance.Troll(myPlayerNum);
			return;
		}
		if (Input.GetKeyDown(myKey) && grounded)
		{
			if (Control.CONTROLMODEADVANCED == 1)
			{
				DoJump(minJumpSpeed);
				holding = true;
				holdTime = 0;
			}
			else
			{
				DoJump(jumpSpeed);
			}
		}
		if (holding)
		{
			holdTime += Time.deltaTime;
			if (!Input.GetKey(myKey) || holdTime > maxHoldTime) holding = false;
			else rigidbody.velocity += Vector3.up * holdBoost * Time.deltaTime;
		}
	}

	void DoJump (float speed) {
		grounded = false;
		Vector3 vel = rigidbody.velocity;
		vel.y = speed;
		rigidbody.velocity = vel;
	}

	void OnCollisionEnter (Collision col) {
		if (col.gameObject.CompareTag("Enemy"))
		{
			Die();
			return;
		}
		Land();
	}

	void OnCollisionStay (Collision col) {
		if (!col.gameObject.CompareTag("Enemy")) Land();
	}

	void Land () {
		// Not while still rising, so the contact left behind by a jump does not count.
		if (rigidbody.velocity.y <= 0.1f) grounded = true;
	}

	void Die () {
		if (dead || Control.GODMODE) return;
		KillPlayer();
		Control.Instance.RemovePlayer();
	}

	public void AutoJump () {
		if (!dead && grounded) DoJump(jumpSpeed);
	}

	public void HideKeys () {
		if (keyLabel != null) keyLabel.text = string.Empty;
	}

	/// <summary>
	/// Sent to every figure at game over; it does not call RemovePlayer again.
	/// </summary>
	public void KillPlayer () {
		dead = true;
		holding = false;
	}

	public void DeletePlayers () {
		Destroy(gameObject);
	}

	/// <summary>
	/// The sensors are switched off while the autopilot is off, since they jump through myPlayer.
	/// </summary>
	public void SetAutopilot () {
		foreach (AutoPilotSensor sensor in sensors)
		{
			if (Control.AUTOPILOT) sensor.SetMyPlayer(this);
			sensor.gameObject.SetActive(Control.AUTOPILOT);
		}
	}
}
