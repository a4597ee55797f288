using System;
using System.ComponentModel;

namespace RentaZa.TracerDAQ.Instruments
{

    /// <summary>Defines a Three member cluster.</summary>
    /// <remarks>
    /// To create a <b>ConfigCluster</b> use the buttons in the associated property sheet or use the  
    /// <b>ConfigCluster</b> constructor.
    /// </remarks>
    /// <seealso cref="ConfigCluster()"/>
    /// <seealso cref="ConfigCluster(System.String,System.String,System.String)"/>
    [TypeConverter(typeof(ConfigClusterConverter))]
    public class ConfigCluster
    {
        /// <summary>
        /// Members start empty, not null; the public constructor and setters accept null as given.
        /// </summary>
        internal string alpha = "";
        internal string beta = "";
        internal string gamma = "";

        /// <summary>
        /// Internal so that only property sheet buttons create empty clusters; public callers use
        /// the three-member form.
        /// </summary>
        internal ConfigCluster() { }

        /// <summary>Constructs and initializes a ConfigCluster.</summary>
        /// <param name="alpha">The first member of the cluster.</param>
        /// <param name="beta">The second member of the cluster.</param>
        /// <param name="gamma">The third member of the cluster.</param>
        public ConfigCluster(string alpha, string beta, string gamma)
        {
            this.alpha = alpha;
            this.beta = beta;
            this.gamma = gamma;
        }

        /// <summary>Gets or sets the first member of the cluster.</summary>
        /// <value>The first cluster member.</value>
        public string Alpha
        {
            get
            {
                return alpha;
            }

            set
            {
                alpha = value;
            }
        }

        /// <summary>Gets or sets the second member of the cluster.</summary>
        /// <value>The second cluster member.</value>
        public string Beta
        {
            get
            {
                return beta;
            }

            set
            {
                beta = value;
            }
        }

        /// <summary>Gets or sets the third member of the cluster.</summary>
        /// <value>The third cluster member.</value>
        public string Gamma
        {
            get
            {
                return gamma;
            }

            set
            {
                gamma = value;
            }
        }
    }

}
