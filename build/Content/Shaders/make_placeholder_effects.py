#!/usr/bin/env python3
# Writes placeholder effects for the four shaders the game loads, because their HLSL is missing and
# no HLSL compiler runs here. Each file is a MonoGame XNB (platform 'd') holding an MGFX v10 effect
# for OpenGL with one GLSL pixel shader: texture x vertex colour. There is no vertex shader, so
# SpriteBatch's own vertex shader (with its transform) stays bound. Each effect carries the
# parameters the game sets. Rerun: python3 make_placeholder_effects.py (writes into ../).
import os, struct, zlib

CONTENT = os.path.dirname(os.path.dirname(os.path.abspath(__file__)))

# asset name -> (float parameters, names of texture parameters; the n-th is sampled from slot n)
EFFECTS = {
    'gradientShader': ([], ['Texture']),
    'shaderCooldown': (['foo'], ['Texture', 'ClockTexture']),
    'Shaders/shaderGleam': (['foo', 'gleamWidth'], ['Texture']),
    'Shaders/shaderBlur': ([], ['Texture']),
}

def s(text):  # .NET BinaryReader string: 7-bit encoded length, then UTF-8
    data, n, out = text.encode(), len(text.encode()), b''
    while n >= 0x80:
        out += bytes([n & 0x7f | 0x80]); n >>= 7
    return out + bytes([n]) + data

def i32(v): return struct.pack('<i', v)

def glsl(samplers):
    decl = ''.join('uniform sampler2D ps_s%d;\n' % i for i in range(samplers))
    return ('#ifdef GL_ES\nprecision mediump float;\nprecision mediump int;\n#endif\n\n' + decl +
            'varying vec4 vFrontColor;\nvarying vec4 vTexCoord0;\n\n'
            'void main()\n{\n\tgl_FragColor = texture2D(ps_s0, vTexCoord0.xy) * vFrontColor;\n}\n')

def mgfx(floats, textures):
    b = i32(0)                                   # constant buffers: none
    code = glsl(len(textures)).encode('ascii')
    b += i32(1) + b'\x00' + i32(len(code)) + code  # one shader, pixel stage
    b += bytes([len(textures)])
    for slot in range(len(textures)):            # sampler: 2D, texture slot, sampler slot, no state, name, parameter index
        b += bytes([0, slot, slot, 0]) + s('ps_s%d' % slot) + bytes([len(floats) + slot])
    b += b'\x00' + b'\x00'                       # no constant buffers, no vertex attributes
    b += i32(len(floats) + len(textures))
    for name in floats:                          # class Scalar, type Single, 1x1, value 0
        b += bytes([0, 3]) + s(name) + s('') + i32(0) + bytes([1, 1]) + i32(0) + i32(0) + struct.pack('<f', 0.0)
    for name in textures:                        # class Object, type Texture2D
        b += bytes([3, 7]) + s(name) + s('') + i32(0) + bytes([0, 0]) + i32(0) + i32(0)
    b += i32(1) + s('Technique1') + i32(0)       # one technique, no annotations
    b += i32(1) + s('Pass1') + i32(0) + i32(-1) + i32(0) + b'\x00\x00\x00'  # pass: no VS, PS 0, no states
    key = zlib.crc32(b) - (1 << 31)              # effect cache key: must differ between effects
    return b'MGFX' + bytes([10, 0]) + i32(key) + b + b'MGFX'

def xnb(payload):
    body = b'\x01' + s('Microsoft.Xna.Framework.Content.EffectReader, MonoGame.Framework') + i32(0)
    body += b'\x00' + b'\x01' + i32(len(payload)) + payload  # no shared resources, object of reader 1
    return b'XNBd' + bytes([5, 0]) + i32(10 + len(body)) + body

for asset, (floats, textures) in EFFECTS.items():
    path = os.path.join(CONTENT, asset + '.xnb')
    os.makedirs(os.path.dirname(path), exist_ok=True)
    with open(path, 'wb') as f:
        f.write(xnb(mgfx(floats, textures)))
    print('wrote', path)
