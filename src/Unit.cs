/*
 * Base component for a damageable character: it holds health and invulnerability state, drives
 * Animator parameters through small helpers and reacts to hits. Awake caches sibling components
 * and the scene's SoundManager, then Start fills health to maximum and refreshes the optional
 * health bar. Damage is the main path: it plays sounds, flickers the sprite and lowers health,
 * then either calls Death or opens a timed invulnerability window that the DamageEnabled coroutine
 * closes. TheWorld flickers tagged scenery and gives a tagged player a state that a five-second
 * coroutine ends.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Tilemaps;

public class Unit : MonoBehaviour {

	public enum Decision {None, Action}

	// inEditor

	[Header("Unit")]
	public Decision decision;

	[Header("Health")]
	public bool death;
	/// <summary>
	/// Start copies this into CurrentHealth, so any inspector value for CurrentHealth is
	/// overwritten at startup.
	/// </summary>
	public int MaximumHealth;
	public int CurrentHealth;
	public UISlider hpSlider;
	/// <summary>
	/// While true, Damage only plays invulnerableSfx and leaves health unchanged.
	/// </summary>
	public bool Invulnerable;
	public AudioClip invulnerableSfx;
	/// <summary>
	/// Seconds of post-hit invulnerability; zero disables the window and makes the hit flicker last
	/// 0.1 s.
	/// </summary>
	public float invincibilityDuration;
	/// <summary>
	/// When true, DamageEnabled never clears Invulnerable after a hit.
	/// </summary>
	public bool alwaysInvulnerable;
	public bool damageAnim;

	public AudioClip DamageSfx;

	//Movement

	[Header("Movement")]
	public float moveSpeed;

	// outEditor

	public bool isFacingRight = true;

	// needs

	protected SoundManager soundManager;
	protected SpriteRenderer spriteRenderer;
	protected Animator animator;
	protected Rigidbody2D body2D;
	protected Shoot shoot;

	public virtual void Awake(){
		// Find returns null when no object is named SoundManager, and the GetComponent call then
		// throws.
		soundManager = GameObject.Find("SoundManager").GetComponent<SoundManager>();
		spriteRenderer = GetComponent<SpriteRenderer>();
		animator = GetComponent<Animator>();
		body2D = GetComponent<Rigidbody2D>();
	}

	public virtual void Start() {
		CurrentHealth = MaximumHealth;

		if (hpSlider != null){
			hpSlider.UpdateSlider(MaximumHealth, CurrentHealth);
		}
	}

	// SetTriggers

	protected void SetTriggerDamage() {
		animator.SetTrigger("Damage");
	}

	protected void SetTriggerDeath(){
		animator.SetTrigger("Death");
	}
	protected void SetBoolGrounded(bool b) {
		animator.SetBool("Grounded", b);
	}
	protected void SetTriggerIdle(){
		animator.SetTrigger("Idle");
	}
	/// <summary>
	/// The absolute value is passed, so -1 and 1 both set Move to 1.
	/// </summary>
	protected void SetFloatMove(int i) {
		animator.SetFloat("Move", Mathf.Abs(i));
	}
	protected void SetTriggerMove(){
		animator.SetTrigger("Move");
	}
	protected void SetTriggerJump(){
		animator.SetTrigger("Jump");
	}
	protected void SetTriggerAttack() {
		animator.SetTrigger("Attack");
	}
	protected void SetTriggerJumpAttack(){
		animator.SetTrigger("JumpAttack");
	}
	protected void SetTriggerJumpJump() {
		animator.SetTrigger("JumpJump");
	}

	protected void SetTriggerShoot(){
		animator.SetTrigger("Shoot");
	}
	protected void SetTriggerShoot2(){
		animator.SetTrigger("Shoot2");
	}
	protected void SetTriggerSpell() {
		animator.SetTrigger("Spell");
	}
	protected void SetTriggerSpell2(){
		animator.SetTrigger("Spell2");
	}

	/// <summary>
	/// Does nothing here; Damage calls it with a hit-derived duration, or 600 on a fatal hit, for
	/// subclasses to override.
	/// </summary>
	public virtual void ReleaseControl(float controlTrue){

	}

	public virtual void Damage(int attack) {
		// Once health reaches zero, later hits are ignored, so Damage calls Death at most once.
		if (CurrentHealth <= 0) {
			return;
		}
		if (Invulnerable) {
			if (invulnerableSfx != null) {
				soundManager.PlaySE(invulnerableSfx, transform.position, false);
			}
			return;
		}

		CurrentHealth -= attack;

		if(hpSlider != null){
			hpSlider.UpdateSlider(MaximumHealth, CurrentHealth);
		}

		if (DamageSfx != null){
			soundManager.PlaySE(DamageSfx, transform.position, false);
		}
		// The flicker length matches the invulnerability window, or 0.1 s when there is none.
		float flickeringTime = invincibilityDuration != 0 ? invincibilityDuration : 0.1f;
		StartCoroutine(SpriteFlicker.FlickerSpriteRenderer(spriteRenderer, flickeringTime));

		if (CurrentHealth <= 0) {
			CurrentHealth = 0;
			ReleaseControl(600f);
			Death();
		}
		else {
			// Example: attack 5 gives 0.5 s; with invincibilityDuration 1, Invulnerable is cleared
			// after 1.5 s.
			float controlTimer = attack * 0.1f;
			ReleaseControl(controlTimer);
			if(damageAnim){
				SetTriggerDamage();
			}

			if (invincibilityDuration > 0) {
				InvulnerableTrue();
				StartCoroutine(DamageEnabled(invincibilityDuration + controlTimer));
			}
		}
	}

	/// <summary>
	/// Started only by Damage after a non-fatal hit, with the delay already including the control
	/// time.
	/// </summary>
	public virtual IEnumerator DamageEnabled(float delay){
		yield return new WaitForSeconds(delay);
		if(!alwaysInvulnerable){
			InvulnerableFalse();
		}
	}
	public virtual void Heal(int p) {
		CurrentHealth += p;
		// Example: MaximumHealth 10, CurrentHealth 8, Heal(5) gives 13, clamped to 10; a negative
		// p can drop health to 0 without calling Death.
		CurrentHealth = Mathf.Clamp(CurrentHealth, 0, MaximumHealth);

		if (hpSlider != null) {
			hpSlider.UpdateSlider(MaximumHealth, CurrentHealth);
		}
	}
	public virtual void Death() {
		death = true;
		InvulnerableTrue();
		if (animator != null) {
			SetTriggerDeath();
		}

		// Static bodies are skipped; other bodies have their velocity zeroed.
		if (body2D != null && body2D.bodyType != RigidbodyType2D.Static) {
			body2D.velocity = Vector2.zero;
		}
	}



	public virtual void InvulnerableTrue(){
		Invulnerable = true;
	}

	public virtual void InvulnerableFalse(){
		Invulnerable = false;
	}
		

	public virtual void TheWorld(string tag){
		// Each object tagged TheWorld flickers for 0.5 s on its SpriteRenderer, its
		// TilemapRenderer, or both.
		GameObject[] allWorldObjects = GameObject.FindGameObjectsWithTag("TheWorld");
		for(int i = 0; i < allWorldObjects.Length; i++){
			var spriteRenderer = allWorldObjects[i].GetComponent<SpriteRenderer>();
			var tilemapRenderer = allWorldObjects[i].GetComponent<TilemapRenderer>();
			if (spriteRenderer != null){
				StartCoroutine(SpriteFlicker.FlickerSpriteRenderer(spriteRenderer, 0.5f));	
			}
			if (tilemapRenderer != null) {
				StartCoroutine(SpriteFlicker.FlickerTilemapRenderer(tilemapRenderer, 0.5f));
			}
		}

		// FindGameObjectWithTag returns null for an unmatched tag, and go.GetComponent then
		// throws.
		GameObject go = GameObject.FindGameObjectWithTag(tag);
		PlayerControl pc = go.GetComponent<PlayerControl>();
		pc.BeTheWorld();
		// The coroutine runs on this Unit, so disabling or destroying it within five seconds means
		// ControlTrue is never called.
		StartCoroutine(TheWorldEnd(go));
	}

	IEnumerator TheWorldEnd(GameObject go){
		yield return new WaitForSeconds(5);
		PlayerControl pc = go.GetComponent<PlayerControl>();
		pc.ControlTrue();
	}
}
