/*
 * Generates 32-bit pseudo-random numbers with the Mersenne Twister (MT19937). Seed expands one
 * value into a 624-word state, Next returns one tempered state word per call, and GenState
 * rebuilds the whole state in place once all 624 words have been used.
 */
namespace PelvaLix.Internal
{
    class MTRandom
    {
        const int n = 624;
        const int m = 397;
        uint[] m_state = new uint[n];
        int p;
        uint[] m_mag01 = { 0, 0x9908b0df } ;
        
        public MTRandom()
        {
            Seed(5489);
        }

        public MTRandom(uint s)
        {
            Seed(s);
        }

        public void Seed(uint s)
        {
            m_state[0] = s & 0xFFFFFFFF;
            for (int i = 1; i < n; i++)
            {
                m_state[i] = (1812433253u * (m_state[i-1] ^ (m_state[i-1] >> 30)) + (uint)i); 
                m_state[i] &= 0xFFFFFFFF;
            }
            // Setting p to n makes the first Next call run GenState before it reads any word.
            p = n;
        }
    
        public uint Next()
        {
            if (p == n)
                GenState();

            uint mask = 0x9d2c5680;
            uint x = m_state[p++];
            x ^= (x >> 11);
            x ^= (x << 7) & mask;
            x ^= (x << 15) & 0xEFC60000;
            x ^= (x >> 18);
            return (x);
        }

        uint Twiddle(uint u, uint v)
        {
            // Joins the top bit of u with the low 31 bits of v, shifts right once, and XORs in the
            // matrix constant only when v is odd.
            return ((((u & 0x80000000) | (v & 0x7fffffff)) >> 1)
                ^ m_mag01[v & 0x1]);
        }

        void GenState()
        {
            for (int i = 0; i < n - m; i++)
                m_state[i] = m_state[i + m] ^ Twiddle(m_state[i], m_state[i + 1]);
            for (int i = n - m; i < n - 1; i++)
                m_state[i] = m_state[i + m - n] ^ Twiddle(m_state[i], m_state[i + 1]);
            // The last word wraps around to pair with m_state[0], which the first loop has already
            // rewritten.
            m_state[n - 1] = m_state[m - 1] ^ Twiddle(m_state[n - 1], m_state[0]);
            p = 0;
        }
    }
}
