/*
 * Static helpers that set the active render target and draw one textured quad with the first pass
 * of a material, restoring the GL matrices afterwards.
 */
using UnityEngine;

public class FullScreenRenderer {

	public static void setRT(RenderTexture rt) {
		Graphics.SetRenderTarget(rt);
		RenderTexture.active = rt;
	}

	public static void render(Material material) { 
		// Both offsets are zero, so the vertices sit at plus and minus one.
		float delta = 0.0f;
		float deltaY = 0.0f;

		float top = 1.0f;
		float bottom = 0.0f;

		GL.PushMatrix();
		GL.LoadOrtho();

		material.SetPass(0);    
		GL.Begin(GL.QUADS);

		GL.TexCoord2(0, bottom);
		GL.Vertex3(-1 - delta, -1 + deltaY, 0);

		GL.TexCoord2(0, top);
		GL.Vertex3(-1 - delta, 1 + deltaY, 0);

		GL.TexCoord2(1, top);
		GL.Vertex3(1 - delta, 1 + deltaY, 0);

		GL.TexCoord2(1, bottom);
		GL.Vertex3(1 - delta, -1 + deltaY, 0);

		GL.End();		

		GL.PopMatrix();
	}
}
