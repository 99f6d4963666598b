// Stand-in for Unity's UnityEngine.Matrix4x4 (engine stand-in, written from the game's callers).
using System;
using System.Globalization;

namespace UnityEngine
{
    public struct Matrix4x4
    {
        public float m00;
        public float m10;
        public float m20;
        public float m30;
        public float m01;
        public float m11;
        public float m21;
        public float m31;
        public float m02;
        public float m12;
        public float m22;
        public float m32;
        public float m03;
        public float m13;
        public float m23;
        public float m33;

        #region Indexers
        public float this[int pRow, int pColumn]
        {
            get { return this[pRow + pColumn * 4]; }
            set { this[pRow + pColumn * 4] = value; }
        }

        // Column-major, like Unity: index = row + column * 4.
        public float this[int pIndex]
        {
            get
            {
                switch (pIndex)
                {
                    case 0: return m00;
                    case 1: return m10;
                    case 2: return m20;
                    case 3: return m30;
                    case 4: return m01;
                    case 5: return m11;
                    case 6: return m21;
                    case 7: return m31;
                    case 8: return m02;
                    case 9: return m12;
                    case 10: return m22;
                    case 11: return m32;
                    case 12: return m03;
                    case 13: return m13;
                    case 14: return m23;
                    case 15: return m33;
                    default: throw new IndexOutOfRangeException("Invalid matrix index!");
                }
            }
            set
            {
                switch (pIndex)
                {
                    case 0: m00 = value; break;
                    case 1: m10 = value; break;
                    case 2: m20 = value; break;
                    case 3: m30 = value; break;
                    case 4: m01 = value; break;
                    case 5: m11 = value; break;
                    case 6: m21 = value; break;
                    case 7: m31 = value; break;
                    case 8: m02 = value; break;
                    case 9: m12 = value; break;
                    case 10: m22 = value; break;
                    case 11: m32 = value; break;
                    case 12: m03 = value; break;
                    case 13: m13 = value; break;
                    case 14: m23 = value; break;
                    case 15: m33 = value; break;
                    default: throw new IndexOutOfRangeException("Invalid matrix index!");
                }
            }
        }
        #endregion

        #region Constants and builders
        public static Matrix4x4 zero { get { return new Matrix4x4(); } }

        public static Matrix4x4 identity
        {
            get
            {
                Matrix4x4 tM = new Matrix4x4();
                tM.m00 = 1f;
                tM.m11 = 1f;
                tM.m22 = 1f;
                tM.m33 = 1f;
                return tM;
            }
        }

        public static Matrix4x4 TRS(Vector3 pPosition, Quaternion pRotation, Vector3 pScale)
        {
            Vector3 tX = pRotation * new Vector3(pScale.x, 0f, 0f);
            Vector3 tY = pRotation * new Vector3(0f, pScale.y, 0f);
            Vector3 tZ = pRotation * new Vector3(0f, 0f, pScale.z);
            Matrix4x4 tM = new Matrix4x4();
            tM.m00 = tX.x; tM.m10 = tX.y; tM.m20 = tX.z;
            tM.m01 = tY.x; tM.m11 = tY.y; tM.m21 = tY.z;
            tM.m02 = tZ.x; tM.m12 = tZ.y; tM.m22 = tZ.z;
            tM.m03 = pPosition.x; tM.m13 = pPosition.y; tM.m23 = pPosition.z;
            tM.m33 = 1f;
            return tM;
        }

        public static Matrix4x4 Ortho(float pLeft, float pRight, float pBottom, float pTop, float pZNear, float pZFar)
        {
            Matrix4x4 tM = identity;
            tM.m00 = 2f / (pRight - pLeft);
            tM.m11 = 2f / (pTop - pBottom);
            tM.m22 = -2f / (pZFar - pZNear);
            tM.m03 = -(pRight + pLeft) / (pRight - pLeft);
            tM.m13 = -(pTop + pBottom) / (pTop - pBottom);
            tM.m23 = -(pZFar + pZNear) / (pZFar - pZNear);
            return tM;
        }

        public static Matrix4x4 Perspective(float pFov, float pAspect, float pZNear, float pZFar)
        {
            float tRadians = pFov * Mathf.Deg2Rad * 0.5f;
            float tCotangent = Mathf.Cos(tRadians) / Mathf.Sin(tRadians);
            float tDeltaZ = pZNear - pZFar;
            Matrix4x4 tM = new Matrix4x4();
            tM.m00 = tCotangent / pAspect;
            tM.m11 = tCotangent;
            tM.m22 = (pZFar + pZNear) / tDeltaZ;
            tM.m23 = 2f * pZNear * pZFar / tDeltaZ;
            tM.m32 = -1f;
            return tM;
        }
        #endregion

        #region Transforming
        public Vector3 MultiplyPoint(Vector3 pV)
        {
            float tX = m00 * pV.x + m01 * pV.y + m02 * pV.z + m03;
            float tY = m10 * pV.x + m11 * pV.y + m12 * pV.z + m13;
            float tZ = m20 * pV.x + m21 * pV.y + m22 * pV.z + m23;
            float tW = m30 * pV.x + m31 * pV.y + m32 * pV.z + m33;
            tW = 1f / tW;
            return new Vector3(tX * tW, tY * tW, tZ * tW);
        }

        public Vector3 MultiplyPoint3x4(Vector3 pV)
        {
            return new Vector3(
                m00 * pV.x + m01 * pV.y + m02 * pV.z + m03,
                m10 * pV.x + m11 * pV.y + m12 * pV.z + m13,
                m20 * pV.x + m21 * pV.y + m22 * pV.z + m23);
        }

        public Vector3 MultiplyVector(Vector3 pV)
        {
            return new Vector3(
                m00 * pV.x + m01 * pV.y + m02 * pV.z,
                m10 * pV.x + m11 * pV.y + m12 * pV.z,
                m20 * pV.x + m21 * pV.y + m22 * pV.z);
        }
        #endregion

        #region Inverse
        // General inverse by cofactors; a singular matrix gives the zero matrix.
        public Matrix4x4 inverse
        {
            get
            {
                float[] tA = new float[16];
                for (int i = 0; i < 16; i++)
                {
                    tA[i] = this[i];
                }
                float[] tInv = new float[16];
                tInv[0] = tA[5] * tA[10] * tA[15] - tA[5] * tA[11] * tA[14] - tA[9] * tA[6] * tA[15] + tA[9] * tA[7] * tA[14] + tA[13] * tA[6] * tA[11] - tA[13] * tA[7] * tA[10];
                tInv[4] = -tA[4] * tA[10] * tA[15] + tA[4] * tA[11] * tA[14] + tA[8] * tA[6] * tA[15] - tA[8] * tA[7] * tA[14] - tA[12] * tA[6] * tA[11] + tA[12] * tA[7] * tA[10];
                tInv[8] = tA[4] * tA[9] * tA[15] - tA[4] * tA[11] * tA[13] - tA[8] * tA[5] * tA[15] + tA[8] * tA[7] * tA[13] + tA[12] * tA[5] * tA[11] - tA[12] * tA[7] * tA[9];
                tInv[12] = -tA[4] * tA[9] * tA[14] + tA[4] * tA[10] * tA[13] + tA[8] * tA[5] * tA[14] - tA[8] * tA[6] * tA[13] - tA[12] * tA[5] * tA[10] + tA[12] * tA[6] * tA[9];
                tInv[1] = -tA[1] * tA[10] * tA[15] + tA[1] * tA[11] * tA[14] + tA[9] * tA[2] * tA[15] - tA[9] * tA[3] * tA[14] - tA[13] * tA[2] * tA[11] + tA[13] * tA[3] * tA[10];
                tInv[5] = tA[0] * tA[10] * tA[15] - tA[0] * tA[11] * tA[14] - tA[8] * tA[2] * tA[15] + tA[8] * tA[3] * tA[14] + tA[12] * tA[2] * tA[11] - tA[12] * tA[3] * tA[10];
                tInv[9] = -tA[0] * tA[9] * tA[15] + tA[0] * tA[11] * tA[13] + tA[8] * tA[1] * tA[15] - tA[8] * tA[3] * tA[13] - tA[12] * tA[1] * tA[11] + tA[12] * tA[3] * tA[9];
                tInv[13] = tA[0] * tA[9] * tA[14] - tA[0] * tA[10] * tA[13] - tA[8] * tA[1] * tA[14] + tA[8] * tA[2] * tA[13] + tA[12] * tA[1] * tA[10] - tA[12] * tA[2] * tA[9];
                tInv[2] = tA[1] * tA[6] * tA[15] - tA[1] * tA[7] * tA[14] - tA[5] * tA[2] * tA[15] + tA[5] * tA[3] * tA[14] + tA[13] * tA[2] * tA[7] - tA[13] * tA[3] * tA[6];
                tInv[6] = -tA[0] * tA[6] * tA[15] + tA[0] * tA[7] * tA[14] + tA[4] * tA[2] * tA[15] - tA[4] * tA[3] * tA[14] - tA[12] * tA[2] * tA[7] + tA[12] * tA[3] * tA[6];
                tInv[10] = tA[0] * tA[5] * tA[15] - tA[0] * tA[7] * tA[13] - tA[4] * tA[1] * tA[15] + tA[4] * tA[3] * tA[13] + tA[12] * tA[1] * tA[7] - tA[12] * tA[3] * tA[5];
                tInv[14] = -tA[0] * tA[5] * tA[14] + tA[0] * tA[6] * tA[13] + tA[4] * tA[1] * tA[14] - tA[4] * tA[2] * tA[13] - tA[12] * tA[1] * tA[6] + tA[12] * tA[2] * tA[5];
                tInv[3] = -tA[1] * tA[6] * tA[11] + tA[1] * tA[7] * tA[10] + tA[5] * tA[2] * tA[11] - tA[5] * tA[3] * tA[10] - tA[9] * tA[2] * tA[7] + tA[9] * tA[3] * tA[6];
                tInv[7] = tA[0] * tA[6] * tA[11] - tA[0] * tA[7] * tA[10] - tA[4] * tA[2] * tA[11] + tA[4] * tA[3] * tA[10] + tA[8] * tA[2] * tA[7] - tA[8] * tA[3] * tA[6];
                tInv[11] = -tA[0] * tA[5] * tA[11] + tA[0] * tA[7] * tA[9] + tA[4] * tA[1] * tA[11] - tA[4] * tA[3] * tA[9] - tA[8] * tA[1] * tA[7] + tA[8] * tA[3] * tA[5];
                tInv[15] = tA[0] * tA[5] * tA[10] - tA[0] * tA[6] * tA[9] - tA[4] * tA[1] * tA[10] + tA[4] * tA[2] * tA[9] + tA[8] * tA[1] * tA[6] - tA[8] * tA[2] * tA[5];
                float tDet = tA[0] * tInv[0] + tA[1] * tInv[4] + tA[2] * tInv[8] + tA[3] * tInv[12];
                Matrix4x4 tResult = new Matrix4x4();
                if (tDet == 0f)
                {
                    return tResult;
                }
                float tInvDet = 1f / tDet;
                for (int i = 0; i < 16; i++)
                {
                    tResult[i] = tInv[i] * tInvDet;
                }
                return tResult;
            }
        }
        #endregion

        #region Operators
        public static Matrix4x4 operator *(Matrix4x4 pLhs, Matrix4x4 pRhs)
        {
            Matrix4x4 tResult = new Matrix4x4();
            for (int tRow = 0; tRow < 4; tRow++)
            {
                for (int tColumn = 0; tColumn < 4; tColumn++)
                {
                    float tSum = 0f;
                    for (int k = 0; k < 4; k++)
                    {
                        tSum += pLhs[tRow, k] * pRhs[k, tColumn];
                    }
                    tResult[tRow, tColumn] = tSum;
                }
            }
            return tResult;
        }

        public static Vector4 operator *(Matrix4x4 pLhs, Vector4 pV)
        {
            return new Vector4(
                pLhs.m00 * pV.x + pLhs.m01 * pV.y + pLhs.m02 * pV.z + pLhs.m03 * pV.w,
                pLhs.m10 * pV.x + pLhs.m11 * pV.y + pLhs.m12 * pV.z + pLhs.m13 * pV.w,
                pLhs.m20 * pV.x + pLhs.m21 * pV.y + pLhs.m22 * pV.z + pLhs.m23 * pV.w,
                pLhs.m30 * pV.x + pLhs.m31 * pV.y + pLhs.m32 * pV.z + pLhs.m33 * pV.w);
        }

        public static bool operator ==(Matrix4x4 pLhs, Matrix4x4 pRhs)
        {
            for (int i = 0; i < 16; i++)
            {
                if (pLhs[i] != pRhs[i])
                {
                    return false;
                }
            }
            return true;
        }

        public static bool operator !=(Matrix4x4 pLhs, Matrix4x4 pRhs)
        {
            return !(pLhs == pRhs);
        }
        #endregion

        #region Object
        public override bool Equals(object pOther)
        {
            return pOther is Matrix4x4 && this == (Matrix4x4)pOther;
        }

        public override int GetHashCode()
        {
            int tHash = 0;
            for (int i = 0; i < 16; i++)
            {
                tHash = tHash * 31 + this[i].GetHashCode();
            }
            return tHash;
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture,
                "{0:F5}\t{1:F5}\t{2:F5}\t{3:F5}\n{4:F5}\t{5:F5}\t{6:F5}\t{7:F5}\n{8:F5}\t{9:F5}\t{10:F5}\t{11:F5}\n{12:F5}\t{13:F5}\t{14:F5}\t{15:F5}\n",
                m00, m01, m02, m03, m10, m11, m12, m13, m20, m21, m22, m23, m30, m31, m32, m33);
        }
        #endregion
    }
}
