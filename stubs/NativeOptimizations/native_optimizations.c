/* Stand-in for the native "native_optimizations" library: resolves the car reflection cubemaps' texels from the arrays
   the game passes and keeps them per texture id, as the GL driver keeps a texture's texels (6 faces of size*size RGBA8). */
#include <math.h>
#include <stdlib.h>

typedef struct { float r, g, b, a; } Color;
typedef struct { short index1, index2; } LutSampler;
typedef struct { int id, size; unsigned char *texels; } Texture;

static Texture *textures;
static int textureCount;

static unsigned char *storage(int id, int size)
{
	int i;
	for (i = 0; i < textureCount && textures[i].id != id; i++) {}
	if (i == textureCount) {
		textures = realloc(textures, (textureCount + 1) * sizeof(Texture));
		textures[textureCount++] = (Texture){ id, 0, NULL };
	}
	if (textures[i].size != size) {
		textures[i].texels = realloc(textures[i].texels, (size_t)6 * size * size * 4);
		textures[i].size = size;
	}
	return textures[i].texels;
}

static unsigned char toByte(float v)
{
	return (unsigned char)((v < 0.f ? 0.f : v > 1.f ? 1.f : v) * 255.f + .5f);
}

static void put(unsigned char *texel, Color c)
{
	texel[0] = toByte(c.r); texel[1] = toByte(c.g); texel[2] = toByte(c.b); texel[3] = toByte(c.a);
}

/* Each texel: the base irradiance of its direction times the paint colour. */
void _resolveDiffuseCubemap(int textureId, const Color *px, const Color *nx, const Color *py, const Color *ny,
	const Color *pz, const Color *nz, const Color *multiplier, int size)
{
	const Color *faces[6] = { px, nx, py, ny, pz, nz };
	unsigned char *out = storage(textureId, size);
	Color m = *multiplier;
	for (int f = 0, n = size * size; f < 6; f++)
		for (int i = 0; i < n; i++, out += 4) {
			Color c = faces[f][i];
			put(out, (Color){ c.r * m.r, c.g * m.g, c.b * m.b, c.a * m.a });
		}
}

/* Each texel holds the quantized cosines to light 1 and 2 (0..lutSize-1); two specular lobes (power1, power2) of
   each light are added with their packed colours: c11 = lobe 1 x light 1, c12 = lobe 1 x light 2, c21, c22 alike. */
void _resolveSpecularCubemap(int textureId, const LutSampler *px, const LutSampler *nx, const LutSampler *py,
	const LutSampler *ny, const LutSampler *pz, const LutSampler *nz, int lutSize, float power1, float power2,
	const Color *c11, const Color *c12, const Color *c21, const Color *c22, int faceSize)
{
	const LutSampler *faces[6] = { px, nx, py, ny, pz, nz };
	float *lut1 = malloc(lutSize * sizeof(float)), *lut2 = malloc(lutSize * sizeof(float));
	for (int k = 0; k < lutSize; k++) {
		float x = lutSize > 1 ? (float)k / (lutSize - 1) : 1.f;
		lut1[k] = powf(x, power1);
		lut2[k] = powf(x, power2);
	}
	unsigned char *out = storage(textureId, faceSize);
	for (int f = 0, n = faceSize * faceSize; f < 6; f++)
		for (int i = 0; i < n; i++, out += 4) {
			int i1 = faces[f][i].index1, i2 = faces[f][i].index2;
			i1 = i1 < 0 ? 0 : i1 >= lutSize ? lutSize - 1 : i1;
			i2 = i2 < 0 ? 0 : i2 >= lutSize ? lutSize - 1 : i2;
			float a = lut1[i1], b = lut1[i2], c = lut2[i1], d = lut2[i2];
			put(out, (Color){ c11->r * a + c12->r * b + c21->r * c + c22->r * d, c11->g * a + c12->g * b + c21->g * c + c22->g * d,
				c11->b * a + c12->b * b + c21->b * c + c22->b * d, c11->a * a + c12->a * b + c21->a * c + c22->a * d });
		}
	free(lut1);
	free(lut2);
}

/* Reads a texture's texels back, as glGetTexImage does: copies up to capacity bytes, returns the face size (0: no such texture). */
int _readTexture(int textureId, unsigned char *out, int capacity)
{
	for (int i = 0; i < textureCount; i++)
		if (textures[i].id == textureId) {
			int n = 6 * textures[i].size * textures[i].size * 4;
			for (int k = 0; k < n && k < capacity; k++) out[k] = textures[i].texels[k];
			return textures[i].size;
		}
	return 0;
}
