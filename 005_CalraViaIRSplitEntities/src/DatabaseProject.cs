/*
 * Defines a project whose Type is Database and that exposes the Brand of its model.
 */
using System;

namespace CalraVia.IRSplit.Entities
{
    public class DatabaseProject: Project
    {
		public DatabaseProject(string name, IModel model, bool useScenarios)
			: base(name, model, useScenarios)
		{
        
		}
		public override eProjectType Type
		{
			get { return eProjectType.Database; }
		}

        public Brand Brand
        {
            // The direct cast throws InvalidCastException when the model given to the constructor
            // is not a Model.
            get { return ((Model)m_model).Brand; }
        }
    }
}
