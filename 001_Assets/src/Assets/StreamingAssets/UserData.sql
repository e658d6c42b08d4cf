-- QuickSize user database (UserData.db): schema and seed rows. The program creates the file from this script when it is missing.
-- Ids of frequency, voltage and fuel_type are the same as in GensetData.sql.

-- revision
CREATE TABLE revision (major INTEGER NOT NULL, minor INTEGER NOT NULL);
INSERT INTO revision (major, minor) VALUES (1, 0);

-- region (country_region in GensetData.sql uses these ids)
CREATE TABLE region (id INTEGER PRIMARY KEY, name TEXT NOT NULL);
INSERT INTO region (id, name) VALUES (1, 'NORTH_AMERICA');
INSERT INTO region (id, name) VALUES (2, 'LATIN_AMERICA');
INSERT INTO region (id, name) VALUES (3, 'EUROPE');
INSERT INTO region (id, name) VALUES (4, 'MIDDLE_EAST_AFRICA');
INSERT INTO region (id, name) VALUES (5, 'ASIA_PACIFIC');

-- unit_category: 1 = English (inches, ft, °F), 2 = metric
CREATE TABLE unit_category (id INTEGER PRIMARY KEY, name TEXT NOT NULL);
INSERT INTO unit_category (id, name) VALUES (1, 'ENGLISH');
INSERT INTO unit_category (id, name) VALUES (2, 'METRIC');

-- frequency
CREATE TABLE frequency (id INTEGER PRIMARY KEY, name TEXT NOT NULL);
INSERT INTO frequency (id, name) VALUES (1, '60 Hz');
INSERT INTO frequency (id, name) VALUES (2, '50 Hz');

-- voltage: phase-to-neutral/phase-to-phase
CREATE TABLE voltage (id INTEGER PRIMARY KEY, name TEXT NOT NULL);
INSERT INTO voltage (id, name) VALUES (1, '120/208');
INSERT INTO voltage (id, name) VALUES (2, '277/480');
INSERT INTO voltage (id, name) VALUES (3, '347/600');
INSERT INTO voltage (id, name) VALUES (4, '220/380');
INSERT INTO voltage (id, name) VALUES (5, '230/400');
INSERT INTO voltage (id, name) VALUES (6, '120/240');

-- fuel_type: ids and names of FuelTypeModel
CREATE TABLE fuel_type (id INTEGER PRIMARY KEY, name TEXT NOT NULL);
INSERT INTO fuel_type (id, name) VALUES (1, 'DIESEL');
INSERT INTO fuel_type (id, name) VALUES (2, 'LP_VAPOR');
INSERT INTO fuel_type (id, name) VALUES (3, 'LP_LIQUID');
INSERT INTO fuel_type (id, name) VALUES (4, 'NATURAL_GAS');
INSERT INTO fuel_type (id, name) VALUES (5, 'WELL_HEAD_GAS');
INSERT INTO fuel_type (id, name) VALUES (6, 'DUAL_FUEL');

-- genset_application: ids of GensetApplicationModel (GetAllGenerators filters on them)
CREATE TABLE genset_application (id INTEGER PRIMARY KEY, name TEXT NOT NULL);
INSERT INTO genset_application (id, name) VALUES (1, 'STATIONARY_EMERGENCY');
INSERT INTO genset_application (id, name) VALUES (2, 'STATIONARY_NON_EMERGENCY');
INSERT INTO genset_application (id, name) VALUES (3, 'NONROAD');
INSERT INTO genset_application (id, name) VALUES (4, 'STATIONARY_EMERGENCY_T4');

-- application (site)
CREATE TABLE application (id INTEGER PRIMARY KEY, name TEXT NOT NULL);
INSERT INTO application (id, name) VALUES (1, 'COMMERCIAL');
INSERT INTO application (id, name) VALUES (2, 'INDUSTRIAL');
INSERT INTO application (id, name) VALUES (3, 'HEALTHCARE');
INSERT INTO application (id, name) VALUES (4, 'DATA_CENTER');
INSERT INTO application (id, name) VALUES (5, 'RESIDENTIAL');

-- load_unit: names of LoadUnitsEnum, id = enum value + 1
CREATE TABLE load_unit (id INTEGER PRIMARY KEY, name TEXT NOT NULL);
INSERT INTO load_unit (id, name) VALUES (1, 'KW');
INSERT INTO load_unit (id, name) VALUES (2, 'KVA');
INSERT INTO load_unit (id, name) VALUES (3, 'AMPS');
INSERT INTO load_unit (id, name) VALUES (4, 'DC_VOLTAGE');
INSERT INTO load_unit (id, name) VALUES (5, 'HP');
INSERT INTO load_unit (id, name) VALUES (6, 'KWE');
INSERT INTO load_unit (id, name) VALUES (7, 'KWM');
INSERT INTO load_unit (id, name) VALUES (8, 'BTU_HR');
INSERT INTO load_unit (id, name) VALUES (9, 'TONS');

-- language: ids contiguous from 1
CREATE TABLE language (id INTEGER PRIMARY KEY, name TEXT NOT NULL, iso_two_letters TEXT NOT NULL, iso_three_letters TEXT);
INSERT INTO language (id, name, iso_two_letters, iso_three_letters) VALUES (1, 'English', 'en', 'eng');
INSERT INTO language (id, name, iso_two_letters, iso_three_letters) VALUES (2, 'Français', 'fr', 'fra');
INSERT INTO language (id, name, iso_two_letters, iso_three_letters) VALUES (3, 'Español', 'es', 'spa');

-- country: FIPS 10-4 codes, names as distributorDAO compares them
CREATE TABLE country (id INTEGER PRIMARY KEY, fips TEXT, name TEXT NOT NULL);
INSERT INTO country (id, fips, name) VALUES (7, 'AO', 'Angola');
INSERT INTO country (id, fips, name) VALUES (14, 'AS', 'Australia');
INSERT INTO country (id, fips, name) VALUES (32, 'BR', 'Brazil');
INSERT INTO country (id, fips, name) VALUES (39, 'CA', 'Canada');
INSERT INTO country (id, fips, name) VALUES (45, 'CI', 'Chile');
INSERT INTO country (id, fips, name) VALUES (46, 'CH', 'China');
INSERT INTO country (id, fips, name) VALUES (63, 'DR', 'Dominican Republic');
INSERT INTO country (id, fips, name) VALUES (76, 'FR', 'France');
INSERT INTO country (id, fips, name) VALUES (83, 'GM', 'Germany');
INSERT INTO country (id, fips, name) VALUES (105, 'IN', 'India');
INSERT INTO country (id, fips, name) VALUES (120, 'KS', 'South Korea');
INSERT INTO country (id, fips, name) VALUES (143, 'MX', 'Mexico');
INSERT INTO country (id, fips, name) VALUES (159, 'NZ', 'New Zealand');
INSERT INTO country (id, fips, name) VALUES (179, 'RQ', 'Puerto Rico');
INSERT INTO country (id, fips, name) VALUES (195, 'SA', 'Saudi Arabia');
INSERT INTO country (id, fips, name) VALUES (210, 'SP', 'Spain');
INSERT INTO country (id, fips, name) VALUES (234, 'UK', 'United Kingdom');
INSERT INTO country (id, fips, name) VALUES (235, 'US', 'United States');

-- alt_temp_rise_duty: ids and names of AltTempRiseDutyModel, temp = alternator temperature rise in °C
CREATE TABLE alt_temp_rise_duty (id INTEGER PRIMARY KEY, name TEXT NOT NULL, temp INTEGER NOT NULL);
INSERT INTO alt_temp_rise_duty (id, name, temp) VALUES (1, '150C_STANDBY', 150);
INSERT INTO alt_temp_rise_duty (id, name, temp) VALUES (2, '130C_STANDBY', 130);
INSERT INTO alt_temp_rise_duty (id, name, temp) VALUES (3, '125C_PRIME', 125);
INSERT INTO alt_temp_rise_duty (id, name, temp) VALUES (4, '105C_PRIME', 105);
INSERT INTO alt_temp_rise_duty (id, name, temp) VALUES (5, '125C_CONTINUOUS', 125);
INSERT INTO alt_temp_rise_duty (id, name, temp) VALUES (6, '105C_CONTINUOUS', 105);
INSERT INTO alt_temp_rise_duty (id, name, temp) VALUES (7, '80C_CONTINUOUS', 80);

-- iso_8528: ISO 8528-5 performance classes, dips as fractions, id 0 = user-defined dips (the screens look it up)
CREATE TABLE iso_8528 (id INTEGER PRIMARY KEY, name TEXT NOT NULL, voltage_dip REAL NOT NULL, frequency_dip REAL NOT NULL);
INSERT INTO iso_8528 (id, name, voltage_dip, frequency_dip) VALUES (0, 'USER_DEFINED', 0.35, 0.1);
INSERT INTO iso_8528 (id, name, voltage_dip, frequency_dip) VALUES (1, 'G1', 0.25, 0.15);
INSERT INTO iso_8528 (id, name, voltage_dip, frequency_dip) VALUES (2, 'G2', 0.2, 0.1);
INSERT INTO iso_8528 (id, name, voltage_dip, frequency_dip) VALUES (3, 'G3', 0.15, 0.07);
INSERT INTO iso_8528 (id, name, voltage_dip, frequency_dip) VALUES (4, 'G4', 0.1, 0.05);

-- load_connection: id 1 = three-phase load, ids 2, 5, 6 = the connections of a single-phase system (one_phase is TEXT 'true'/'false')
CREATE TABLE load_connection (id INTEGER PRIMARY KEY, name TEXT NOT NULL, one_phase TEXT NOT NULL DEFAULT 'false', pos INTEGER NOT NULL DEFAULT 0);
INSERT INTO load_connection (id, name, one_phase, pos) VALUES (1, '3_PHASES', 'false', 1);
INSERT INTO load_connection (id, name, one_phase, pos) VALUES (2, 'LOAD_PHASE_AB', 'true', 2);
INSERT INTO load_connection (id, name, one_phase, pos) VALUES (3, 'LOAD_PHASE_BC', 'false', 3);
INSERT INTO load_connection (id, name, one_phase, pos) VALUES (4, 'LOAD_PHASE_AC', 'false', 4);
INSERT INTO load_connection (id, name, one_phase, pos) VALUES (5, 'LOAD_PHASE_AN', 'true', 5);
INSERT INTO load_connection (id, name, one_phase, pos) VALUES (6, 'LOAD_PHASE_BN', 'true', 6);
INSERT INTO load_connection (id, name, one_phase, pos) VALUES (7, 'LOAD_PHASE_CN', 'false', 7);

-- user default profiles (written by ProfilesDAO, empty at start)
CREATE TABLE profile_electrical (id INTEGER PRIMARY KEY AUTOINCREMENT, id_voltage INTEGER, phase INTEGER, id_frequency INTEGER, id_alt_temp_rise_duty INTEGER, qte_gens INTEGER);
CREATE TABLE profile_engine (id INTEGER PRIMARY KEY AUTOINCREMENT, id_fuel_type INTEGER, id_genset_application INTEGER NULL, max_load REAL, min_load REAL);
CREATE TABLE profile_requirements (id INTEGER PRIMARY KEY AUTOINCREMENT, id_iso_8528 INTEGER NULL, voltage_dip REAL, frequency_dip REAL, harmonic_distorsion REAL NULL, seismic INTEGER NOT NULL DEFAULT 0, ul_2200 INTEGER NOT NULL DEFAULT 0, csa INTEGER NOT NULL DEFAULT 0);
CREATE TABLE profile_site (id INTEGER PRIMARY KEY AUTOINCREMENT, id_country INTEGER, id_unit_category INTEGER, altitude INTEGER, max_ambiant_temp INTEGER, id_application INTEGER);

-- user (written by UserDAO, empty at start)
CREATE TABLE user (id INTEGER PRIMARY KEY AUTOINCREMENT, login TEXT NOT NULL UNIQUE, password TEXT, id_web INTEGER NULL, is_active INTEGER NOT NULL DEFAULT 1, mail_confirmed INTEGER NOT NULL DEFAULT 0, first_name TEXT, last_name TEXT, address TEXT, address_bis TEXT, city TEXT, state TEXT, zip_code TEXT, email TEXT, telephone TEXT, job_title TEXT, company_name TEXT, id_country INTEGER, id_language INTEGER, id_profile_electrical INTEGER, id_profile_engine INTEGER, id_profile_requirements INTEGER, id_profile_site INTEGER, default_project_path TEXT);
