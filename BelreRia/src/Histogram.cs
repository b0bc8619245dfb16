/*
 * Holds 256-bin per-channel histograms for red, green, blue and gray, and finds clipped brightness
 * bounds for each channel. The arrays are public and this class never fills them, so callers must
 * populate them first. PrepareMinMax then walks inward from both ends of each histogram. It skips
 * bins until a fixed pixel budget would be exceeded, and stores the resulting low and high levels
 * in fields that the properties expose.
 */
namespace BelreRia {
    public class Histogram {
        // tablice histogramów
        public int[] arHistoRed;
        public int[] arHistoGreen;
        public int[] arHistoBlue;
        public int[] arHistoGray;

        // minimalne wartości histogramu
        int minR;
        int minG;
        int minB;
        int minGr;

        // maksymalne wartości histogramu
        int maxR;
        int maxG;
        int maxB;
        int maxGr;

        public Histogram() {
            arHistoRed = new int[256];
            arHistoGreen = new int[256];
            arHistoBlue = new int[256];
            arHistoGray = new int[256];
        }

        /// <summary>
        /// Scans each channel upward, treating nTreshold as the number of pixels that may be
        /// dropped from the dark end. A bin is dropped only while its whole count fits in what
        /// remains. For example, with threshold 10 and bins 3, 4, 5, the remaining budget goes 10 →
        /// 7 → 3, bin 2 (5 &gt; 3) stops the scan, and min is 2. Empty bins always fit, so a
        /// threshold of 0 yields the first non-empty bin. If every bin fits, min is 256.
        /// </summary>
        private void PrepareMinValues(int nTreshold) {
            int nSum = nTreshold;
            minB = minG = minR = minGr = 0;
            // First get Red
            for (int i = 0; i < 256 && arHistoRed[i] <= nSum; i++) {
                nSum -= arHistoRed[i];

                if (nSum < 0) nSum = 0;

                minR++;
            }

            // Second get Green
            nSum = nTreshold;
            for (int i = 0; i < 256 && arHistoGreen[i] <= nSum; i++) {
                nSum -= arHistoGreen[i];

                if (nSum < 0) nSum = 0;

                minG++;
            }

            // Get Blue
            nSum = nTreshold;
            for (int i = 0; i < 256 && arHistoBlue[i] <= nSum; i++) {
                nSum -= arHistoBlue[i];

                if (nSum < 0) nSum = 0;

                minB++;
            }

            // Get Gray
            nSum = nTreshold;
            for (int i = 0; i < 256 && arHistoGray[i] <= nSum; i++) {
                nSum -= arHistoGray[i];

                if (nSum < 0) nSum = 0;

                minGr++;
            }
        }

        /// <summary>
        /// Mirrors PrepareMinValues from bin 255 downward, with its own full budget. If every bin
        /// fits, max ends at -1.
        /// </summary>
        private void PrepareMaxValues(int nTreshold) {
            int nSum = nTreshold;
            maxB = maxG = maxR = maxGr = 255;
            // First get Red
            for (int i = 255; i >= 0 && arHistoRed[i] <= nSum; i--) {
                nSum -= arHistoRed[i];

                if (nSum < 0) nSum = 0;

                maxR--;
            }

            // Second get Green
            nSum = nTreshold;
            for (int i = 255; i >= 0 && arHistoGreen[i] <= nSum; i--) {
                nSum -= arHistoGreen[i];

                if (nSum < 0) nSum = 0;

                maxG--;
            }

            // Get Blue
            nSum = nTreshold;
            for (int i = 255; i >= 0 && arHistoBlue[i] <= nSum; i--) {
                nSum -= arHistoBlue[i];

                if (nSum < 0) nSum = 0;

                maxB--;
            }

            // Get Gray
            nSum = nTreshold;
            for (int i = 255; i >= 0 && arHistoGray[i] <= nSum; i--) {
                nSum -= arHistoGray[i];

                if (nSum < 0) nSum = 0;

                maxGr--;
            }
        }

        /// <summary>
        /// Each pass restarts from nTreshold, so the same pixel budget applies separately to each
        /// end of each channel.
        /// </summary>
        public void PrepareMinMax(int nTreshold) {
            PrepareMinValues(nTreshold);
            PrepareMaxValues(nTreshold);
        }

        /// <summary>
        /// The setters let callers override the computed bounds, but the next PrepareMinMax call
        /// overwrites them.
        /// </summary>
        public int MaxRed {
            get { return maxR; }
            set { maxR = value; }
        }
        public int MaxGreen {
            get { return maxG; }
            set { maxG = value; }
        }
        public int MaxBlue {
            get { return maxB; }
            set { maxB = value; }
        }
        public int MaxGray {
            get { return maxGr; }
            set { maxGr = value; }
        }
        public int MinRed {
            get { return minR; }
            set { minR = value; }
        }
        public int MinGreen {
            get { return minG; }
            set { minG = value; }
        }
        public int MinBlue {
            get { return minB; }
            set { minB = value; }
        }
        public int MinGray {
            get { return minGr; }
            set { minGr = value; }
        }
    }
}
