/*
 * Shows a combo count as one particle plus an "x" text label in one of four screen corners, using
 * a random quarter of a 2x2 texture sheet for the particle. Start picks the camera, works out the
 * corner positions in world space once, fills the sheet offsets and clears the display.
 * SpawnComboAtRandomPosition cancels any pending reset, sets the label and texture, and emits the
 * particle at a random corner. It then schedules ResetAnimation for when the particle's lifetime
 * runs out.
 */
using UnityEngine;

public class ComboAnimation : MonoBehaviour
{
    const int NUM_OF_TEXTURES = 4;
    const int NUM_OF_POSITIONS = 4;

    public Camera camera;

    public float worldOffsetX;
    public float worldOffsetY;

    public GameObject comboTextObject;
    public ParticleSystem comboSystem;

    CCText comboText;

    Vector2[] textureOffsets = new Vector2[NUM_OF_TEXTURES];
    Vector3[] possiblePositions = new Vector3[NUM_OF_POSITIONS];

    void Start()
    {
        // Falls back to the HUD camera when none is assigned; CalculatePositions needs the camera,
        // so this must run first.
        if (camera == null)
            camera = Utils.getCamera("HudCam");

        comboText = comboTextObject.GetComponent<CCText>();

        CalculatePositions();

        // Each offset selects one quadrant of a texture sheet split into halves on both axes.
        textureOffsets[0] = new Vector2(0f, 0f);
        textureOffsets[1] = new Vector2(1f / 2f, 0f);
        textureOffsets[2] = new Vector2(0f, 1f / 2f);
        textureOffsets[3] = new Vector2(1f / 2f, 1f / 2f);

        ResetAnimation();
    }

    public void SpawnComboAtRandomPosition(int combo)
    {
        // Cancel the earlier combo's timer so it cannot clear this new combo early.
        CancelInvoke("ResetAnimation");

        // A zero or negative combo only clears whatever is currently shown.
        if (combo <= 0)
        {
            ResetAnimation();
            return;
        }

        Vector2 chosenTextureOffset = textureOffsets[Random.Range(0, textureOffsets.Length)];
        int posIndex = Random.Range(0, possiblePositions.Length);

        comboSystem.Clear();
        comboText.Text = "x" + combo;

        // This changes the shared material, so every renderer using it gets the same quadrant.
        comboSystem.renderer.sharedMaterial.mainTextureOffset = chosenTextureOffset;
        // The label is cleared when the particle's lifetime ends, so text and particle vanish
        // together.
        Invoke("ResetAnimation", comboSystem.startLifetime);

        SpawnComboAtPosition(possiblePositions[posIndex]);
    }

    public void ResetAnimation()
    {
        comboText.Text = string.Empty;
        comboSystem.Clear();
        CancelInvoke("ResetAnimation");
    }

    void CalculatePositions()
    {
        // Corners in pixels are top-left, top-right, bottom-left and bottom-right; z is this
        // object's distance from the camera so ScreenToWorldPoint lands at its depth.
        possiblePositions[0] = new Vector3(0, Screen.height, CursorUtils.distanceFromCam(this.gameObject, camera));
        possiblePositions[1] = new Vector3(Screen.width, Screen.height, CursorUtils.distanceFromCam(this.gameObject, camera));
        possiblePositions[2] = new Vector3(0, 0, CursorUtils.distanceFromCam(this.gameObject, camera));
        possiblePositions[3] = new Vector3(Screen.width, 0, CursorUtils.distanceFromCam(this.gameObject, camera));

        ScreenToWorldPosition(ref possiblePositions);

        // Each offset pushes its corner inward, e.g. top-left moves right by worldOffsetX and down
        // by worldOffsetY.
        possiblePositions[0] += new Vector3(worldOffsetX, -worldOffsetY, 0);
        possiblePositions[1] += new Vector3(-worldOffsetX, -worldOffsetY, 0);
        possiblePositions[2] += new Vector3(worldOffsetX, worldOffsetY, 0);
        possiblePositions[3] += new Vector3(-worldOffsetX, worldOffsetY, 0);
    }

    void SpawnComboAtPosition(Vector3 position)
    {
        // The label sits 0.2 right and 1.2 above the particle.
        comboTextObject.transform.position = new Vector3(position.x+0.2f, position.y+1.2f, position.z);
        comboSystem.Emit(1);

        // The system was cleared before this call, so index 0 holds the particle just emitted,
        // which is then moved to the corner.
        ParticleSystem.Particle[] parts = new ParticleSystem.Particle[1];

        comboSystem.GetParticles(parts);

        parts[0].position = position;

        comboSystem.SetParticles(parts, 1);
    }

    void ScreenToWorldPosition(ref Vector3[] positions)
    {
        for (int i = 0; i < positions.Length; i++)
            positions[i] = camera.ScreenToWorldPoint(positions[i]);
    }
}
